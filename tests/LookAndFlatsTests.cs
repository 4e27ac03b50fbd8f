using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LookAndFlatsTests : SceneTest
{
	[Fact]
	public void TemplateLookGoesOntoTheWidgets()
	{
		TemplateManager tm = Add<TemplateManager>("Template");
		tm.boldFont = new Font();
		tm.mainColor = new Color(1, 0, 0);
		tm.backgroundColor = new Color(0, 0, 1);
		UILabel label = Add<UILabel>("Label");
		label.gameObject.AddComponent<ApplyTemplateSettings>().fontType = ApplyTemplateSettings.FontType.Bold;
		UISprite sprite = Add<UISprite>("Sprite");
		sprite.color = new Color(0, 0, 0, 0.5f);
		sprite.gameObject.AddComponent<ApplyTemplateSettings>().colorType = ApplyTemplateSettings.ColorType.Background;
		Host.Frame();
		Assert.Same(tm.boldFont, label.trueTypeFont);
		Assert.Equal(tm.mainColor, label.color);
		Assert.Equal(new Color(0, 0, 1, 0.5f), sprite.color);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FlatsShowByTypeToggleAndFloor()
	{
		ThreeDLevelManager levels = Add<ThreeDLevelManager>("3D");
		LevelManager lm = levels.gameObject.AddComponent<LevelManager>();
		lm.threeDLevelManager = levels;
		lm.levelList = new List<string> { "Plan de masse", "R1" };
		GameObject t2 = Add<AppartType>("A12").gameObject, t3 = Add<AppartType>("B31").gameObject;
		t2.GetComponent<AppartType>().appartType = 2;
		t3.GetComponent<AppartType>().appartType = 3;
		t2.tag = "R1";
		GameObject plan = new GameObject("Plan") { tag = "Plan de masse" };
		levels.R0GoEx = new List<GameObject>();
		levels.R1GoEx = new List<GameObject> { t2, t3 };
		levels.R2GoEx = levels.R3GoEx = levels.R4GoEx = levels.R5GoEx = new List<GameObject>();
		lm.ToggleT1 = Add<UIToggle>("T1"); lm.ToggleT2 = Add<UIToggle>("T2"); lm.ToggleT3 = Add<UIToggle>("T3");
		lm.ToggleT4 = Add<UIToggle>("T4"); lm.ToggleT5 = Add<UIToggle>("T5");
		Host.Frame();
		Assert.Equal(new[] { t2 }, lm.AllT2);
		Assert.False(t2.activeSelf);
		Assert.True(plan.activeSelf);
		lm.ToggleT2.value = true;
		levels.currentLvl = 1;
		lm.refreshAppartFilter();
		Assert.False(t2.activeSelf);
		Host.Run(1);
		lm.refreshAppartFilter();
		Assert.True(t2.activeSelf);
		Assert.False(t3.activeSelf);
		lm.ActiveLevel("R1");
		Assert.False(plan.activeSelf);
	}

	[Fact]
	public void PlanterGroupHidesAtOnceAndShowsHalfASecondAfterTheNextToggle()
	{
		JardiniereManager jm = Add<JardiniereManager>("Jardinieres");
		MeshRenderer planter = Add<MeshRenderer>("Planter");
		planter.tag = "JardiniereA";
		jm.ToggleJardiniereA();
		Assert.False(planter.enabled);
		jm.ToggleJardiniereA();
		Host.Run(0.4f);
		Assert.False(planter.enabled);
		Host.Run(0.2f);
		Assert.True(planter.enabled);
	}
}
