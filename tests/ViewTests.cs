/*
 * Tests FakeOrbitController, which turns a loaded image sequence as if orbiting, with drag,
 * inertia, zoom, pinch, pan and focus, plus CamScript viewport shifting, CamOrbitale,
 * ConnectTransform, simple motion scripts, UI set-up scripts and menu tweens. Orbit builds the
 * whole rig each FakeOrbitController test needs. Tests set Input, Screen and Application.platform
 * directly and then step frames or time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ViewTests : SceneTest
{
	static float Yaw(Transform t) => t.eulerAngles.y;

	// The image fills the screen; with no camera, screen and world points coincide.
	static FakeOrbitController Orbit()
	{
		FakeOrbitController f = Add<FakeOrbitController>("Orbit");
		f.image_prefix = "img";
		f.nbNameTCorrect = 2;
		GameObject canvas = new GameObject("Canvas");
		// The screen image carries the shown frame; blurScreen gets one in inverted mode.
		f.screen = Add<RawImage>("Screen", canvas).gameObject;
		f.screen.AddComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
		f.dummyScreenTransform = Add<RectTransform>("DummyScreen", canvas);
		canvas.transform.position = new Vector3(Screen.width / 2, Screen.height / 2);
		f.blurScreen = Add<RawImage>("Blur").gameObject;
		f.NGUIcamParent = new GameObject("CamParent").transform;
		// Pan tests read viewportOffset from this CamScript under NGUIcamParent.
		Add<CamScript>("NGUICam", f.NGUIcamParent.gameObject);
		f.dummyTransform = new GameObject("Dummy").transform;
		f.tagTransform = new GameObject("Tag").transform;
		return f;
	}

	[Fact]
	public void FakeOrbitLoadsTheSequenceAndShowsTheImageOfTheSpunYaw()
	{
		Texture2D[] t = Enumerable.Range(0, 6).Select(i => new Texture2D(64, 48)).ToArray();
		string[] names = { "img00", "img01", "img2", "img3", "img5", "img02" };
		for (int i = 0; i < 6; i++)
			Host.AddResource(names[i], t[i]);
		FakeOrbitController f = Orbit();
		Host.Frame();
		// Loading yields img00, img01, img2, img3: img02 and img5 are not in the sequence.
		Assert.Equal(t.Take(4), f.images.Cast<Texture2D>());
		Input.mouseButtons[0] = true;
		Input.axes["Mouse X"] = 5;
		f.MyOnDrag();
		Host.Run(0.5f);
		// Holding Mouse X at 5 for half a second turns the dummy to 270 degrees.
		Assert.Equal(270, Yaw(f.dummyTransform), 1);
		Input.mouseButtons[0] = false;
		Host.Run(1);
		float stop = Yaw(f.dummyTransform);
		Host.Run(1);
		// After release the turn coasts, then stops within a second and stays put.
		Assert.Equal(stop, Yaw(f.dummyTransform));
		Assert.Same(t[1], f.screen.GetComponent<RawImage>().texture);
		Assert.Equal(90, Yaw(f.NGUIcamParent), 1);
		// In inverted mode without simulated rotation, the frame goes to blurScreen and the camera
		// parent follows the dummy's yaw.
		f.invertRotation = true;
		f.simulateFakeRotation = false;
		Host.Frame();
		Assert.Same(t[2], f.blurScreen.GetComponent<RawImage>().texture);
		Assert.Equal(stop, Yaw(f.NGUIcamParent), 1);
	}

	[Fact]
	public void FakeOrbitOnAndroidSpinsByTouchOnly()
	{
		Application.platform = RuntimePlatform.Android;
		FakeOrbitController f = Orbit();
		Host.Frame();
		Input.mouseButtons[0] = true;
		Input.axes["Mouse X"] = 1;
		f.MyOnDrag();
		Host.Frame();
		// On Android mouse input is ignored; only touch deltas turn the view.
		Assert.Equal(0, Yaw(f.dummyTransform));
		Input.touches = new[] { new Touch { deltaPosition = new Vector2(32, 0), deltaTime = 1 / 30f } };
		f.MyOnDrag();
		Host.Run(0.5f);
		// A 32 px touch delta held for half a second gives 180 degrees.
		Assert.Equal(180, Yaw(f.dummyTransform), 1);
		Input.touches = new Touch[0];
		Host.Run(1);
		float stop = Yaw(f.dummyTransform);
		Host.Frame();
		Assert.Equal(stop, Yaw(f.dummyTransform));
	}

	static Touch Finger(float x, float dx) => new Touch { position = new Vector2(x, 400), deltaPosition = new Vector2(dx, 0), phase = TouchPhase.Moved };

	[Fact]
	public void FakeOrbitZoomStaysWithinMaxzoomAndHidesContentWhileZoomed()
	{
		Screen.width = 768;
		Screen.height = 1024;
		FakeOrbitController f = Orbit();
		TweenAlpha fade = Add<TweenAlpha>("Legend");
		fade.to = 0;
		fade.enabled = false;
		UISprite legend = fade.gameObject.AddComponent<UISprite>();
		MeshRenderer smoke = Add<ParticleSystem>("Smoke").gameObject.AddComponent<MeshRenderer>();
		Host.Frame();
		Input.mouseScrollDelta = new Vector2(0, 30);
		f.MyOnZoom();
		Host.Run(2);
		// Zoom stops at 0.5 + 2 × 1024/768 ≈ 3.17, and while zoomed the legend fades out and
		// particle renderers are turned off.
		Near(Vector3.one * (0.5f + 2 * 1024 / 768f), f.screen.transform.localScale);
		Assert.Equal(0, legend.alpha);
		Assert.False(smoke.enabled);
		Input.mouseScrollDelta = new Vector2(0, -30);
		f.MyOnZoom();
		Host.Run(2);
		Near(Vector3.one, f.screen.transform.localScale);
		Assert.Equal(1, legend.alpha);
		Assert.True(smoke.enabled);
		f.scaleZoom = false;
		Application.platform = RuntimePlatform.Android;
		Input.touches = new[] { Finger(600, 40), Finger(400, -40) };
		f.MyOnDrag();
		// With scaleZoom off, two fingers moving apart push the dummy screen to z -512 and the
		// scale stays one.
		Near(new Vector3(0, 0, -512), f.dummyScreenTransform.localPosition);
		Near(Vector3.one, f.screen.transform.localScale);
	}

	[Fact]
	public void FakeOrbitPanMovesAZoomedImageWithinTheScreenAndOffsetsTheViewport()
	{
		Application.platform = RuntimePlatform.Android;
		FakeOrbitController f = Orbit();
		f.panEnabled = true;
		Host.Frame();
		Input.touches = new[] { new Touch { deltaPosition = new Vector2(200, 0) } };
		f.MyOnDrag();
		// At zoom one, panning does nothing.
		Near(Vector3.zero, f.dummyScreenTransform.localPosition);
		Input.mouseScrollDelta = new Vector2(0, 3);
		f.MyOnZoom();
		f.MyOnDrag();
		// Zoomed in, a 200 px drag moves the image to x 153.6, kept within the screen.
		Near(new Vector3(153.6f, 0), f.dummyScreenTransform.localPosition);
		Host.Run(1);
		f.MyOnDrag();
		// A second later the viewport offset follows the pan at -0.15.
		Assert.Equal(-0.15f, f.NGUIcamParent.GetComponentInChildren<CamScript>().viewportOffset.x, 3);
	}

	[Fact]
	public void FakeOrbitFocusCentresANamedObjectAndHoldsControlMeanwhile()
	{
		FakeOrbitController f = Orbit();
		Add<RectTransform>("Flat", f.screen).localPosition = new Vector3(100, 50);
		Host.Frame();
		f.FocusObjectNamedAtZoom("Flat", 1);
		// An unknown name is ignored, so the earlier focus stands at the negated position with z
		// -500.
		f.FocusObjectNamedAtZoom("None", 0.5f);
		Near(new Vector3(-100, -50, -500), f.dummyScreenTransform.localPosition);
		Input.mouseButtons[0] = true;
		Input.axes["Mouse X"] = 1;
		Host.Run(0.5f);
		f.MyOnDrag();
		Host.Run(0.5f);
		// Drags are ignored while focus holds control; one second after focusing they turn the
		// view again.
		Assert.Equal(0, Yaw(f.dummyTransform));
		f.MyOnDrag();
		Host.Frame();
		Assert.Equal(3, Yaw(f.dummyTransform), 1);
	}

	[Fact]
	public void CamScriptShiftsThePictureByTheViewportOffset()
	{
		Camera cam = Add<Camera>("NGUICam");
		cam.gameObject.AddComponent<CamScript>().viewportOffset = new Vector2(0.25f, 0);
		Host.Frame();
		Assert.Equal(new Rect(0, 0, 0.75f, 1), cam.rect);
		// An offset of 0.25 narrows the rect to 0.75 width and shifts the projection, so a point
		// straight ahead lands at (256, 384).
		Near(new Vector3(256, 384, 10), cam.WorldToScreenPoint(Vector3.forward * 10));
	}

	[Fact]
	public void CamScriptTrimsBottomLeftGuardsZeroSizeAndHoldsOnStop()
	{
		CamScript cs = Add<Camera>("NGUICam").gameObject.AddComponent<CamScript>();
		Camera cam = cs.camera;
		cs.viewportOffset = new Vector2(-0.25f, -0.5f);
		Host.Frame();
		Assert.Equal(new Rect(0.25f, 0.5f, 0.75f, 0.5f), cam.rect);
		Near(new Vector3(768, 768, 10), cam.WorldToScreenPoint(Vector3.forward * 10));
		cs.viewportOffset = new Vector2(1, -1);
		Host.Frame();
		// An offset that would leave no area is held at 0.001 size, keeping the projection finite.
		Assert.Equal(new Rect(0, 1, 0.001f, 0.001f), cam.rect);
		Assert.True(float.IsFinite(cam.projectionMatrix[0, 0]));
		cs.bStop = true;
		cs.viewportOffset = Vector2.zero;
		Host.Frame();
		// With bStop set, the rect stays as it was even after the offset changes.
		Assert.Equal(0.001f, cam.rect.width);
	}

	[Fact]
	public void CamOrbitaleHoldsTheCameraZoomBehindItsParentPitchedByAngle()
	{
		GameObject rig = new GameObject("Rig");
		CamOrbitale cam = Add<CamOrbitale>("Cam", rig);
		rig.transform.position = new Vector3(1, 2, 3);
		rig.transform.eulerAngles = new Vector3(0, 30, 0);
		cam.transform.localPosition = Vector3.one;
		Host.Frame();
		Host.Frame();
		Near(new Vector3(45, 0, 0), rig.transform.eulerAngles);
		// The rig pitches to 45 degrees with no yaw, and the camera sits 10 units behind it: 10 ×
		// sin 45° ≈ 7.071, so y 2 + 7.071 and z 3 - 7.071.
		Near(new Vector3(1, 9.071f, -4.071f), cam.transform.position);
	}

	[Fact]
	public void CompassFollowsTheConnectedCamera()
	{
		ConnectTransform compass = Add<ConnectTransform>("Boussole");
		Transform cam = Add<Camera>("Cam").transform;
		cam.eulerAngles = new Vector3(20, 120, 0);
		Host.Frame();
		// With no connected transform the compass stays unrotated and logs no errors.
		Near(Vector3.zero, compass.transform.eulerAngles);
		compass.connectedTransform = cam;
		Host.Frame();
		Near(cam.eulerAngles, compass.transform.eulerAngles);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void MotionScriptsMoveTheirObjectEachFrame()
	{
		AutoRotate spin = Add<AutoRotate>("Spin", new GameObject("Base"));
		spin.scrollSpeed = 60;
		spin.transform.localPosition = Vector3.one;
		BlockRotation level = Add<BlockRotation>("Level");
		level.transform.eulerAngles = new Vector3(30, 50, 20);
		FloatingObject bob = Add<FloatingObject>("Bob");
		bob.transform.localPosition = new Vector3(1, 2, 3);
		bob.xSpeed = System.MathF.PI;
		bob.xForce = 0.5f;
		Wheels wheel = Add<Wheels>("Wheel");
		wheel._Angle = 30;
		wheel._Period = 2 / System.MathF.PI;
		UISprite gauge = Add<UISprite>("Gauge");
		gauge.fillAmount = 0;
		gauge.gameObject.AddComponent<AutoFill>();
		Host.Frame();
		float yaw = Yaw(spin.transform);
		Vector3 drift = bob.transform.localPosition - bob.basePos;
		Host.Run(1);
		// 60 degrees per second about the vertical over one second, while the spinner is moved to
		// its parent's origin.
		Assert.Equal(60, (Yaw(spin.transform) - yaw + 360) % 360, 1);
		Near(Vector3.zero, spin.transform.localPosition);
		// BlockRotation keeps only the yaw.
		Near(new Vector3(0, 50, 0), level.transform.eulerAngles);
		Assert.InRange(drift.x, -0.5f, 0.5f);
		// After one second at speed π the offset from basePos is mirrored, within ±xForce.
		Near(bob.basePos - drift, bob.transform.localPosition);
		Assert.Equal(30, wheel.transform.localEulerAngles.y, 1);
		Assert.Equal(61 / 120f, gauge.fillAmount, 3);
		Host.Run(2);
		// The wheel swings between ±30 degrees: 30 after one second and 330, that is -30, after
		// three.
		Assert.Equal(330, wheel.transform.localEulerAngles.y, 0);
	}

	[Fact]
	public void UISetUpScriptsTakeCameraGrandParentNameAndGround()
	{
		Camera cam = Add<Camera>("Cam");
		Canvas canvas = Add<Canvas>("Canvas");
		canvas.gameObject.AddComponent<InitCanvasCamera>();
		GameObject flat = new GameObject("Flat A12"), panel = new GameObject("Panel");
		panel.transform.parent = flat.transform;
		UILabel name = Add<UILabel>("Name", panel), top = Add<UILabel>("Top", flat);
		name.gameObject.AddComponent<LabelGetGrandParentName>();
		top.gameObject.AddComponent<LabelGetGrandParentName>();
		Add<LabelGetGrandParentName>("Bare", panel);
		Add<BoxCollider>("Ground").size = new Vector3(10, 1, 10);
		InitYAtGroundLevel tree = Add<InitYAtGroundLevel>("Tree"), far = Add<InitYAtGroundLevel>("Far");
		tree.YOffset = 0.2f;
		tree.transform.position = new Vector3(1, -1, 2);
		far.transform.position = new Vector3(50, 5, 0);
		Host.Frame();
		Assert.Same(cam, canvas.worldCamera);
		Assert.Equal("Flat A12", name.text);
		// A label with no grandparent gets an empty text; the bare component with no label raises
		// no error.
		Assert.Empty(top.text);
		// The tree drops onto the ground box top at y 0.5 plus its 0.2 offset; the far one misses
		// the box and stays put.
		Near(new Vector3(1, 0.7f, 2), tree.transform.position);
		Near(new Vector3(50, 5, 0), far.transform.position);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void MenuButtonsAndLegendSlideIntoPlace()
	{
		TweenPosition menu = Add<TweenPosition>("Menu"), sphere = Add<TweenPosition>("Sphere"), legend = Add<TweenPosition>("Legend");
		sphere.tag = "Sphere";
		menu.transform.localPosition = sphere.transform.localPosition = new Vector3(10, -500);
		menu.gameObject.AddComponent<InitMenuButtonsTweener>();
		sphere.gameObject.AddComponent<InitMenuButtonsTweener>().duration = 5;
		legend.transform.localPosition = new Vector3(100, 50);
		legend.gameObject.AddComponent<InitTweenLegend>();
		Host.Frame();
		// Menu buttons start 768 below their place and the tagged sphere 1000 below; the sphere is
		// back by 1.3 s and the menu by 2.3 s.
		Near(new Vector3(10, -1268), menu.transform.localPosition);
		Near(new Vector3(10, -1500), sphere.transform.localPosition);
		Host.Run(1.3f);
		Near(new Vector3(10, -500), sphere.transform.localPosition);
		// The legend slides from x 100 to -180.
		Near(new Vector3(-180, 50), legend.transform.localPosition);
		Assert.True(menu.transform.localPosition.y < -1000);
		Host.Run(1);
		Near(new Vector3(10, -500), menu.transform.localPosition);
	}
}
