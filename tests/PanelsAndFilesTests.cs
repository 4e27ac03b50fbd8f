/*
 * Tests the LevelManager tooltip and brochure links, InfoManager panel tweens, the LockPlanDeVente
 * password gate, MapManagerAccess mode changes, BubbleManager, LoadSceneAfterTime, GenerateXML and
 * XML_Mark_Container files, and the Example PDF paths. Application.dataPath and
 * UICamera.hoveredObject are static, so Dispose puts them back and deletes any temp folder;
 * otherwise they would leak into later tests. Out captures what an action writes to Console, which
 * is how URL opens, map refreshes and logs are checked.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using IndieYP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelsAndFilesTests : SceneTest, IDisposable
{
	/// <summary>
	/// Read when the instance is built, before Temp can repoint it, so Dispose restores the real
	/// value.
	/// </summary>
	readonly string data = Application.dataPath;
	string dir;

	public void Dispose()
	{
		Application.dataPath = data;
		UICamera.hoveredObject = null;
		if (dir != null)
			Directory.Delete(dir, true);
	}

	/// <summary>
	/// Makes a fresh folder, records it for deletion, and points Application.dataPath at it so code
	/// writing under the data path writes there.
	/// </summary>
	string Temp()
	{
		dir = Directory.CreateTempSubdirectory().FullName;
		return Application.dataPath = dir;
	}

	static string Out(Action a)
	{
		TextWriter old = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		// The finally restores Console even when the action throws, so a failing call cannot leave
		// output redirected.
		try
		{
			a();
		}
		finally
		{
			Console.SetOut(old);
		}
		return w.ToString();
	}

	/// <summary>
	/// Disabled so the tween only runs when the code under test starts it; the 0.5 s duration is
	/// why tests run 0.6 s before checking end positions.
	/// </summary>
	static T Idle<T>(string name) where T : UITweener, new()
	{
		T t = Add<T>(name);
		t.enabled = false;
		t.duration = 0.5f;
		return t;
	}

	static LevelManager Tooltip()
	{
		LevelManager lm = Add<LevelManager>("Levels");
		lm.tweenTooltip = Idle<TweenPosition>("Tooltip");
		lm.tweenTooltip.to = new Vector3(0, 50, 0);
		lm.appartLabel = Add<UILabel>("Label");
		return lm;
	}

	[Fact]
	public void FlatButtonShowsTooltipFocusesFlatAndOpensBrochures()
	{
		LevelManager lm = Tooltip();
		FakeOrbitController fo = Add<FakeOrbitController>("Orbit");
		fo.dummyTransform = fo.tagTransform = fo.NGUIcamParent = new GameObject("Pivot").transform;
		fo.dummyScreenTransform = new GameObject("Target").transform;
		fo.screen = fo.blurScreen = new GameObject("Screen");
		RectTransform flat = Add<RectTransform>("A12");
		flat.localPosition = new Vector3(30, 40, 0);
		Button button = flat.gameObject.AddComponent<Button>();
		// MessageSender forwards the button click to the LevelManager object, which opens the
		// tooltip and focuses the flat.
		flat.gameObject.AddComponent<MessageSender>().SendMessageTo = lm.gameObject;
		Host.Frame();
		button.onClick.Invoke();
		Host.Run(0.6f);
		Assert.Equal(lm.tweenTooltip.to, lm.tweenTooltip.transform.localPosition);
		Assert.Equal("A12", lm.appartLabel.text);
		// The flat at (30, 40) is centred by moving the target to its negation, with z at -500.
		Assert.Equal(new Vector3(-30, -40, -500), fo.dummyScreenTransform.localPosition);
		lm.HideToolPDF();
		Host.Run(0.6f);
		Assert.Equal(Vector3.zero, lm.tweenTooltip.transform.localPosition);
		string url = "OpenURL file://" + Application.streamingAssetsPath + "/";
		// Four calls write four OpenURL lines; the trailing newline leaves a final empty element.
		// The 3D variants prefix "3D" to the flat name.
		string[] urls = Out(() => { lm.Show3DPDF(); lm.ShowPDF(); lm.Diffuse3DPDF(); lm.DiffusePDF(); }).Split('\n');
		Assert.Equal(new[] { "3DA12", "A12", "3DA12", "A12", "" }.Select(n => n == "" ? n : url + n + ".pdf"), urls);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void HoveredColliderBlocksTooltipOutsideMainUnlessForced()
	{
		LevelManager lm = Tooltip();
		Add<FakeOrbitController>("Orbit");
		UICamera.hoveredObject = Add<BoxCollider>("Wall").gameObject;
		// A hovered object with a collider blocks the tooltip unless the second argument forces
		// it; an object without a collider does not block.
		lm.ShowToolPDF("B1");
		Assert.Equal("", lm.appartLabel.text);
		lm.ShowToolPDF("B1", true);
		Assert.Equal("B1", lm.appartLabel.text);
		UICamera.hoveredObject = new GameObject("Plain");
		lm.ShowToolPDF("B2");
		Assert.Equal("B2", lm.appartLabel.text);
		// The scene builder runs again on load, so lm points at the manager in the "Main" scene,
		// where a hovered collider no longer blocks.
		Host.AddScene("Main", () => { lm = Tooltip(); UICamera.hoveredObject = Add<BoxCollider>("Wall").gameObject; });
		Host.LoadScene("Main");
		lm.ShowToolPDF("B3");
		Assert.Equal("B3", lm.appartLabel.text);
	}

	static InfoManager Info(bool scaleOff)
	{
		InfoManager im = Add<InfoManager>("Info");
		im.IsScaleOffAfterTween = scaleOff;
		// A glow sprite under the manager, with a disabled TweenAlpha that opening later removes.
		Add<UISprite>("Glow", im.gameObject).gameObject.AddComponent<TweenAlpha>().enabled = false;
		TweenPosition slide = Idle<TweenPosition>("Panel");
		slide.to = new Vector3(0, -200, 0);
		Add<BoxCollider>("Button", slide.gameObject);
		im.infoPanel = slide.gameObject;
		// One frame so Start has run before the test calls the panel methods.
		Host.Frame();
		return im;
	}

	[Fact]
	public void InfoPanelClosesAndOpensWithArrowAndColliders()
	{
		InfoManager im = Info(false);
		im.arrowTween = Idle<TweenRotation>("Arrow");
		im.arrowTween.to = new Vector3(0, 0, 90);
		UISprite glow = im.GetComponentInChildren<UISprite>();
		glow.alpha = 0.3f;
		Transform panel = im.infoPanel.transform;
		Collider col = panel.GetComponentInChildren<Collider>();
		im.OpenInfoPanel();
		Assert.True(col.enabled);
		// Disabled by hand so the next assertions show that toggling open enables it again.
		col.enabled = false;
		im.ToggleInfoPanel();
		Host.Run(0.6f);
		Assert.True(im.bIsOpen && col.enabled);
		Assert.Equal(new Vector3(0, -200, 0), panel.localPosition);
		Assert.Equal(new Vector3(0, 0, 90), im.arrowTween.transform.localEulerAngles);
		Assert.Equal(1, glow.alpha);
		Assert.Null(glow.GetComponent<TweenAlpha>());
		// Without scale-off the panel is never squashed, so its scale stays one.
		im.ToggleScale();
		Assert.Equal(Vector3.one, panel.localScale);
		im.ToggleInfoPanel();
		Host.Run(0.6f);
		Assert.False(im.bIsOpen || col.enabled);
		Assert.Equal(Vector3.zero, panel.localPosition);
		Assert.Equal(Vector3.zero, im.arrowTween.transform.localEulerAngles);
	}

	[Fact]
	public void ScaleOffPanelSquashesAfterSlideAndEnablesCollidersAfterOpening()
	{
		InfoManager im = Info(true);
		// With scale-off, after closing, ToggleScale squashes y to 0.01 and moves the panel to
		// this y offset, giving (0, -10, 0).
		im.DownScaleYOffset = -10;
		Transform panel = im.infoPanel.transform;
		Collider col = panel.GetComponentInChildren<Collider>();
		im.ToggleScale();
		Assert.Equal(Vector3.one, panel.localScale);
		im.CloseInfoPanel();
		// Closing disables colliders at once, before the slide finishes.
		Assert.False(col.enabled);
		Host.Run(0.6f);
		im.ToggleScale();
		Assert.Equal(new Vector3(1, 0.01f, 1), panel.localScale);
		Assert.Equal(new Vector3(0, -10, 0), panel.localPosition);
		im.OpenInfoPanel();
		// Opening restores full scale immediately, but colliders come on only between 0.55 s and
		// 0.65 s later.
		Assert.Equal(Vector3.one, panel.localScale);
		Host.Run(0.55f);
		Assert.False(col.enabled);
		Host.Run(0.1f);
		Assert.True(col.enabled);
		Assert.Equal(Vector3.zero, panel.localPosition);
	}

	static LockPlanDeVente Lock()
	{
		UIInput input = Add<UIInput>("Password");
		input.label = Add<UILabel>("Hint", input.gameObject);
		LockPlanDeVente l = input.gameObject.AddComponent<LockPlanDeVente>();
		l.planDeVente = new GameObject("Plan");
		l.legende = new GameObject("Legende");
		l.recherche = new GameObject("Recherche");
		return l;
	}

	static bool[] Shown(LockPlanDeVente l) => new[] { l.planDeVente.activeSelf, l.legende.activeSelf, l.recherche.activeSelf };

	[Fact]
	public void SalesPlanHidesAFrameAfterStartAndOpensOnPassword()
	{
		LockPlanDeVente l = Lock();
		// The plan is still visible after the first frame and hidden after the second: hiding
		// happens one frame after Start.
		Host.Frame();
		Assert.True(l.planDeVente.activeSelf);
		Host.Frame();
		Assert.Equal(new bool[3], Shown(l));
		l.GetComponent<UIInput>().value = "vente";
		l.gameObject.SendMessage("CheckPass");
		Host.Run(0.1f);
		Assert.Equal(new[] { true, true, true }, Shown(l));
		// Unity objects compare as false once destroyed, so this shows the lock removes itself
		// after a right password.
		Assert.False(l);
	}

	[Fact]
	public void EmptyPasswordIsIgnoredAndWrongOneClearedThenFlagged()
	{
		LockPlanDeVente l = Lock();
		UIInput input = l.GetComponent<UIInput>();
		Host.Run(0.1f);
		// An empty value shows no message.
		l.CheckPass();
		Host.Run(0.1f);
		Assert.Equal("", input.label.text);
		input.value = "vendre";
		l.CheckPass();
		// A wrong password clears the input and hint at once; the message appears only after a
		// short wait.
		Assert.Equal("", input.value + input.label.text);
		Host.Run(0.1f);
		Assert.Equal("Mot de passe incorrect", input.label.text);
		Assert.Equal(new bool[3], Shown(l));
	}

	[Fact]
	public void MapModeChangesTypeThenRefreshesAFrameLater()
	{
		Manager m = Add<Manager>("Map");
		MapManagerAccess map = m.gameObject.AddComponent<MapManagerAccess>();
		// The map type changes at once with no output; the refresh message is written after the
		// wait.
		Assert.Empty(Out(() => map.ChangeMapMode("Terrain")));
		Assert.Equal(3, m.type);
		Assert.Equal("Map refreshed with type Terrain", Out(() => Host.Run(0.1f)).Trim());
		foreach ((string mode, int type) in new[] { ("Satellite", 1), ("Route", 0), ("Hybride", 2), ("Plan", 0) })
		{
			map.ChangeMapMode(mode);
			Assert.Equal(type, m.type);
		}
	}

	static BubbleManager Bubbles()
	{
		BubbleManager bm = Add<BubbleManager>("Bubbles");
		bm.bubbleRenderer = Add<MeshRenderer>("Sphere");
		// Four markers share one tag; BubbleGallery is the special case tested below.
		foreach (string n in new[] { "Salon", "Cuisine", "Chambre", "BubbleGallery" })
			new GameObject(n) { tag = "MetaBulle" };
		return bm;
	}

	/// <summary>
	/// Only active objects are found by tag, so this lists the markers a bubble left shown.
	/// </summary>
	static string[] Markers() => GameObject.FindGameObjectsWithTag("MetaBulle").Select(g => g.name).ToArray();

	[Fact]
	public void BubbleTakesItsTextureAndKeepsCurrentAndPreviousMarkers()
	{
		BubbleManager bm = Bubbles();
		Texture2D tex = new Texture2D(8, 4);
		// The texture is looked up by the bubble's name and set on the renderer's material.
		Host.AddResource("Salon", tex);
		Host.Frame();
		bm.InitBubble("Salon", "Cuisine");
		Assert.Same(tex, bm.bubbleRenderer.material.mainTexture);
		Assert.Equal(new[] { "Salon", "Cuisine" }, Markers());
	}

	[Fact]
	public void GalleryBubbleGivesALevelOrthographicViewWithoutGyro()
	{
		BubbleManager bm = Bubbles();
		CameraFreeMove cf = Add<Camera>("Free").gameObject.AddComponent<CameraFreeMove>();
		cf.xRotationAngle = 30;
		cf.DummyFieldOfView = 90;
		cf.IsGyroEnabled = true;
		bm.InitBubble("BubbleGallery", "Salon");
		Host.Run(1);
		Assert.Equal(new[] { "BubbleGallery" }, Markers());
		Assert.True(cf.camera.orthographic && !cf.IsGyroEnabled);
		// A gallery bubble makes the camera orthographic with size 25, sets its field of view to
		// 60, turns off gyro and zeroes its rotation.
		Assert.Equal(25, cf.camera.orthographicSize);
		Assert.Equal(60, cf.camera.fieldOfView, 2);
		Assert.Equal(Vector3.zero, cf.transform.localEulerAngles);
	}

	LoadSceneAfterTime Loader(bool fade)
	{
		// The target scene only creates a "Menu" object, so the loaded name shows when loading
		// happened.
		Host.AddScene("Menu", () => new GameObject("Menu"));
		LoadSceneAfterTime l = Add<LoadSceneAfterTime>("Loader");
		l.nameScene = "Menu";
		l.time = 1;
		l.fade = fade;
		return l;
	}

	[Fact]
	public void LoaderLoadsItsSceneAfterTime()
	{
		LoadSceneAfterTime l = Loader(false);
		Host.Run(0.9f);
		// At 0.9 s nothing has loaded; by 1.1 s the scene is loaded and the loader is destroyed.
		Assert.Equal("", Application.loadedLevelName);
		Host.Run(0.2f);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.False(l);
	}

	[Fact]
	public void FadeCoversTheLoadSurvivesItFadesBackAndGoes()
	{
		GameObject prefab = new GameObject("Fade");
		TweenAlpha ta = prefab.AddComponent<TweenAlpha>();
		ta.from = ta.to = 0;
		ta.duration = 0.5f;
		// The prefab sprite starts black, yet the test expects a red channel of 1 once the fade is
		// shown.
		Add<UISprite>("Sprite", prefab).color = new Color(0, 0, 0);
		Host.AddResource("Fade", prefab);
		GameObject intro = new GameObject("Intro");
		LoadSceneAfterTime l = Loader(true);
		Host.Run(1.45f);
		UISprite s = GameObject.Find("Sprite").GetComponent<UISprite>();
		Assert.Equal(Color.white.r, s.color.r);
		Assert.True(s.alpha > 0.8f && intro);
		Host.Run(0.15f);
		Assert.Equal("Menu", Application.loadedLevelName);
		// Right after the load the loader and the fade still exist while the intro object is gone.
		Assert.True(s.alpha > 0.6f && l && !intro);
		Host.Run(0.5f);
		// Half a second later the fade has run back to alpha 0 and the loader, sprite and fade
		// clone are all destroyed.
		Assert.False(l || s || GameObject.Find("Fade(Clone)"));
		Assert.Equal(0, s.alpha, 2);
	}

	[Fact]
	public void PlacemarkFileHolds800HeadingsOverOneTurnAndReplacesTheOld()
	{
		string path = Path.Combine(Temp(), "test.xml");
		File.WriteAllText(path, "stale");
		Add<GenerateXML>("Generator");
		// A comma-decimal culture while generating checks that headings are written with a dot
		// whatever the culture.
		CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
		Host.Frame();
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		string xml = File.ReadAllText(path);
		Assert.StartsWith("<Placemark>\n<name>0</name>", xml);
		Assert.Equal(800, xml.Split("<Placemark>").Length - 1);
		Assert.Contains("<name>799</name>", xml);
		// 800 steps over 360 degrees give 0.45 per step, so placemark 799 has 799 × 0.45 = 359.55.
		foreach (string h in new[] { "0", "0.45", "359.55" })
			Assert.Contains("<heading>" + h + "</heading>", xml);
	}

	[Fact]
	public void MarksRoundTripThroughFileAndText()
	{
		string path = Path.Combine(Temp(), "marks.xml");
		new XML_Mark_Container { XML_Marks = new[] { new XML_Mark { Name = "M1", name = "Gare", coordinate_x = "3.14", normalColor_r = 255, normalPixelInset_w = 1.5f, textShow = true } } }.Save(path);
		string xml = File.ReadAllText(path);
		// Name is written as an XML attribute, unlike the lower-case name element.
		Assert.Contains("<XML_Mark name=\"M1\">", xml);
		foreach (XML_Mark_Container c in new[] { XML_Mark_Container.Load(path), XML_Mark_Container.LoadFromText(xml) })
		{
			XML_Mark m = Assert.Single(c.XML_Marks);
			Assert.Equal(("M1", "Gare", "3.14", 255, 1.5f, true), (m.Name, m.name, m.coordinate_x, m.normalColor_r, m.normalPixelInset_w, m.textShow));
		}
		// Loading a missing path throws FileNotFoundException instead of returning an empty
		// container.
		Assert.Throws<FileNotFoundException>(() => XML_Mark_Container.Load(path + ".missing"));
	}

	[Fact]
	public void PdfSampleBuildsItsPathsOnTheReaderDataFolder()
	{
		Example e = Add<Example>("Sample");
		Host.Frame();
		// The paths are private instance fields, read through reflection after Start has run.
		string Field(string n) => (string)typeof(Example).GetField(n, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(e);
		Assert.Equal(PDFReader.AppDataPath + "/test.pdf", Field("streamingPdf"));
		Assert.Equal(PDFReader.AppDataPath + "/main.html", Field("localHTML"));
	}
}
