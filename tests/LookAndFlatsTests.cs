/*
 * Tests, run through a SceneTest host, how ApplyTemplateSettings copies a TemplateManager's font
 * and colours onto widgets, how LevelManager shows flats by type toggle and floor, and how
 * JardiniereManager hides and later reshows a tagged planter group. Small builders create the
 * objects each test needs. Host.Frame runs one frame and Host.Run advances time, so each assertion
 * depends on whether a step came before or after time passed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class LookAndFlatsTests : SceneTest
{
	/// <summary>
	/// Pure primaries, so each asserted colour shows which template slot it came from, and any
	/// alpha other than 1 must have come from the widget itself.
	/// </summary>
	static readonly Color Main = new Color(1, 0, 0), Secondary = new Color(0, 1, 0), Background = new Color(0, 0, 1);

	/// <summary>
	/// Puts a T on a new object named after the type and attaches ApplyTemplateSettings with the
	/// chosen slot; the look is only applied on the next frame.
	/// </summary>
	static T Styled<T>(ApplyTemplateSettings.ColorType colorType) where T : Component, new()
	{
		T c = Add<T>(typeof(T).Name);
		c.gameObject.AddComponent<ApplyTemplateSettings>().colorType = colorType;
		return c;
	}

	/// <summary>
	/// Registers a TemplateManager with a fresh bold font and the three test colours; widgets
	/// styled in the same test read it during the next frame.
	/// </summary>
	TemplateManager Template()
	{
		TemplateManager tm = Add<TemplateManager>("Template");
		tm.boldFont = new Font();
		tm.mainColor = Main;
		tm.secondaryColor = Secondary;
		tm.backgroundColor = Background;
		return tm;
	}

	[Fact]
	public void TemplateLookGoesOntoTheWidgets()
	{
		TemplateManager tm = Template();
		UILabel label = Styled<UILabel>(ApplyTemplateSettings.ColorType.Secondary);
		label.GetComponent<ApplyTemplateSettings>().fontType = ApplyTemplateSettings.FontType.Bold;
		UISprite sprite = Styled<UISprite>(ApplyTemplateSettings.ColorType.Background);
		// Only the sprite's alpha is kept: the background blue replaces RGB, so the expected
		// colour is (0, 0, 1, 0.5).
		sprite.color = new Color(0, 0, 0, 0.5f);
		Host.Frame();
		Assert.Same(tm.boldFont, label.trueTypeFont);
		Assert.Equal(Secondary, label.color);
		Assert.Equal(new Color(0, 0, 1, 0.5f), sprite.color);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TemplateColoursSelectablesMaterialsListsInputsAndButtons()
	{
		Template();
		UnityEngine.UI.Button button = Styled<UnityEngine.UI.Button>(ApplyTemplateSettings.ColorType.Main);
		// The template swaps the RGB of each ColorBlock entry and keeps its alpha, so red with 0.3
		// alpha is expected for the pressed colour.
		button.colors = new UnityEngine.UI.ColorBlock { pressedColor = new Color(0, 0, 0, 0.3f) };
		MeshRenderer mesh = Styled<MeshRenderer>(ApplyTemplateSettings.ColorType.Secondary);
		// Reading mesh.material later yields green with 0.2 alpha, while the shared material keeps
		// its white; the template colours the per-renderer instance.
		Material shared = mesh.sharedMaterial = new Material { color = new Color(1, 1, 1, 0.2f) };
		UIPopupList list = Styled<UIPopupList>(ApplyTemplateSettings.ColorType.Background);
		UIInput input = Styled<UIInput>(ApplyTemplateSettings.ColorType.Secondary);
		input.gameObject.AddComponent<UISprite>();
		// Two UIButtons on one object; the tween target's kind sets the scheme: the label target
		// gets Main, Main, Background and the sprite target gets Background, Background, Main.
		UIButton onLabel = Styled<UIButton>(ApplyTemplateSettings.ColorType.Main), onSprite = onLabel.gameObject.AddComponent<UIButton>();
		onLabel.tweenTarget = Add<UILabel>("Text").gameObject;
		onSprite.tweenTarget = Add<UISprite>("Back").gameObject;
		Host.Frame();
		Assert.Equal(new Color(1, 0, 0, 0.3f), button.colors.pressedColor);
		Assert.Equal(new Color(0, 1, 0, 0.2f), mesh.material.color);
		Assert.Equal(new Color(1, 1, 1, 0.2f), shared.color);
		Assert.Equal(new[] { Secondary, Background, Background }, new[] { list.textColor, list.backgroundColor, list.highlightColor });
		Assert.Equal(new[] { Secondary, Main, Background }, new[] { input.activeTextColor, input.selectionColor, input.GetComponent<UISprite>().color });
		Assert.Equal(new[] { Main, Main, Background }, new[] { onLabel.defaultColor, onLabel.hover, onLabel.pressed });
		Assert.Equal(new[] { Background, Background, Main }, new[] { onSprite.defaultColor, onSprite.hover, onSprite.pressed });
	}

	[Fact]
	public void WithoutTemplateManagerTheLookStaysAndIsLogged()
	{
		UILabel label = Styled<UILabel>(ApplyTemplateSettings.ColorType.Background);
		// The missing-template message goes to Console, so output is captured for the duration of
		// one frame.
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		Host.Frame();
		// Restored before the assertions, so later output in the test goes to the real console
		// again.
		Console.SetOut(console);
		Assert.Contains("Can't find TemplateManager", output.ToString());
		Assert.Equal(Color.white, label.color);
	}

	/// <summary>
	/// Set by Levels; xUnit makes a new class instance for each test, so these never carry over
	/// between tests.
	/// </summary>
	ThreeDLevelManager levels;
	LevelManager manager;

	/// <summary>
	/// The floor a flat belongs to is expressed only by its tag.
	/// </summary>
	GameObject Flat(string name, int type, string level)
	{
		AppartType flat = Add<AppartType>(name);
		flat.appartType = type;
		flat.tag = level;
		return flat.gameObject;
	}

	/// <summary>
	/// Both managers share one object. The five toggle fields are found by name through reflection,
	/// so if a ToggleT1 to ToggleT5 field is renamed, GetField returns null and SetValue throws.
	/// </summary>
	void Levels(params string[] tags)
	{
		levels = Add<ThreeDLevelManager>("3D");
		manager = levels.gameObject.AddComponent<LevelManager>();
		manager.threeDLevelManager = levels;
		manager.levelList = new List<string>(tags);
		foreach (string t in new[] { "T1", "T2", "T3", "T4", "T5" })
			typeof(LevelManager).GetField("Toggle" + t).SetValue(manager, Add<UIToggle>(t));
	}

	[Fact]
	public void FlatsShowByTypeToggleAndFloor()
	{
		Levels("Plan de masse", "R1");
		GameObject t2 = Flat("A12", 2, "R1"), t3 = Flat("B31", 3, "R1");
		GameObject plan = new GameObject("Plan") { tag = "Plan de masse" };
		levels.R1GoEx.AddRange(new[] { t2, t3 });
		// After the first frame t2 is listed in AllT2 and hidden because no toggle is on; the
		// untyped plan object is left visible.
		Host.Frame();
		Assert.Equal(new[] { t2 }, manager.AllT2);
		Assert.False(t2.activeSelf);
		Assert.True(plan.activeSelf);
		manager.ToggleT2.value = true;
		levels.currentLvl = 1;
		// The filter only shows flats once a second has passed, so refreshing without this step
		// would leave t2 hidden.
		Host.Run(1);
		manager.refreshAppartFilter();
		Assert.True(t2.activeSelf);
		Assert.False(t3.activeSelf);
	}

	[Fact]
	public void LevelsAndFilterFollowTheirRules()
	{
		Levels("Plan de masse", "R1", "R2");
		GameObject odd = Flat("X", 7, "R1"), t1 = Flat("A1", 1, "R2");
		levels.R2GoEx.Add(t1);
		levels.currentLvl = 2;
		Host.Frame();
		manager.ToggleT1.value = true;
		manager.refreshAppartFilter();
		// Still hidden: the toggle and floor match, but no time has passed yet.
		Assert.False(t1.activeSelf);
		manager.ActiveLevel("R1");
		// A type 7 flat is not filtered by any toggle and is never put in AllT1, but selecting its
		// floor by name shows it.
		Assert.True(odd.activeSelf);
		Assert.False(t1.activeSelf);
		Assert.Empty(manager.AllT1.FindAll(g => g == odd));
		Host.Run(1);
		manager.refreshAppartFilter();
		Assert.True(t1.activeSelf);
		// A floor number past the level list hides the flat, as does an unknown level name below.
		levels.currentLvl = 6;
		manager.refreshAppartFilter();
		Assert.False(t1.activeSelf);
		manager.ActiveLevel("Unknown");
		Assert.False(odd.activeSelf);
	}

	[Fact]
	public void PlanterGroupHidesAtOnceAndShowsHalfASecondAfterTheNextToggle()
	{
		JardiniereManager jm = Add<JardiniereManager>("Jardinieres");
		MeshRenderer planter = Add<MeshRenderer>("Planter"), stored = Add<MeshRenderer>("Stored");
		planter.tag = stored.tag = "JardiniereA";
		// An inactive object cannot be found by tag, so its renderer is left enabled by the
		// toggle.
		stored.gameObject.SetActive(false);
		jm.ToggleJardiniereA();
		Assert.False(planter.enabled);
		Assert.True(stored.enabled);
		jm.ToggleJardiniereA();
		// Reshowing waits half a second: still off at 0.4 s, on at 0.6 s.
		Host.Run(0.4f);
		Assert.False(planter.enabled);
		Host.Run(0.2f);
		Assert.True(planter.enabled);
	}
}
