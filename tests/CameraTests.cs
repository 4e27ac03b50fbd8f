using System;
using UnityEngine;
using Xunit;
using Mode = CamManager.CameraMode;

public class CameraTests : SceneTest
{
	CamManager cm;
	GameObject[] cams;
	MouseOrbitCS orbit;

	/// <summary>
	/// Assert.Single fails unless exactly one of the five camera objects is active; the index of
	/// that one is returned.
	/// </summary>
	int Shown() => Array.IndexOf(cams, Assert.Single(cams, c => c.activeSelf));

	static TweenPosition Panel(string name)
	{
		TweenPosition t = Add<TweenPosition>(name);
		t.to = Vector3.up;
		t.enabled = false;
		return t;
	}

	static MouseOrbitCS Orbit(float pitch = 0)
	{
		MouseOrbitCS o = Add<Camera>("Orbital").gameObject.AddComponent<MouseOrbitCS>();
		o.transform.eulerAngles = new Vector3(pitch, 0, 0);
		o.target = new GameObject("Target").transform;
		o.Dummy = new GameObject("Dummy").transform;
		o.distance = 60;
		return o;
	}

	// A UI camera looking down at (3, 0, 4), the top of the collider it returns.
	static GameObject Pointed()
	{
		Camera c = Add<Camera>("UI");
		c.transform.position = new Vector3(3, 10, 4);
		c.transform.eulerAngles = new Vector3(90, 0, 0);
		c.gameObject.AddComponent<UICamera>();
		Input.mousePosition = new Vector3(512, 384, 0);
		GameObject g = Add<BoxCollider>("Ground").gameObject;
		// The default box is 1 unit high, so centring it at y -0.5 puts its top face at y 0,
		// giving the point (3, 0, 4) under the camera.
		g.transform.position = new Vector3(3, -0.5f, 4);
		return g;
	}

	void Scene(Mode mode)
	{
		orbit = Orbit();
		cm = Add<CamManager>("Cams");
		cm.cameraMode = mode;
		cams = new GameObject[5];
		for (int i = 0; i < 5; i++)
			(cams[i] = i == 3 ? orbit.gameObject : Add<Camera>("Cam" + i).gameObject).tag = "MainCamera";
		cm.FacadeCam = cams[0];
		cm.FacadeCamB = cams[1];
		cm.FacadeCamC = cams[2];
		cm.OrbitalCam = cams[3];
		cm.PietonCam = orbit.FP = cams[4];
		orbit.cammanager = cm;
		orbit.Loader = new GameObject("Loader");
		orbit.LoaderParent = new GameObject("Loaders");
		cm.threeDLevelManager = Add<ThreeDLevelManager>("3D");
		cm.facadePanelTween = Panel("Facade");
		cm.MinimapPanelTween = Panel("Minimap");
		cm.Boussole = Add<ConnectTransform>("Compass").gameObject;
		TweenAlpha fade = Add<TweenAlpha>("Fade");
		fade.from = fade.to = 0;
		fade.duration = 0.5f;
		Add<UISprite>("Sprite", fade.gameObject).alpha = 0;
		Host.AddResource("Fade", fade.gameObject);
	}

	[Fact]
	public void OrbitalSwitchSwapsCamerasBehindTheFadeAndResets()
	{
		Scene(Mode.Facade);
		InfoManager info = Add<InfoManager>("Info");
		info.infoPanel = Panel("InfoPanel").gameObject;
		info.bIsOpen = true;
		cm.InfoManagerToSetAtCameraSwitches.Add(info);
		cm.bFacadePanelShown = true;
		Host.Frame();
		orbit.x = 40;
		cams[4].transform.position = Vector3.one;
		cm.SetOrbitalCam();
		Assert.False(cm.bFacadePanelShown);
		Host.Run(0.5f);
		Assert.Equal(0, Shown());
		Assert.Equal(1, GameObject.Find("Fade(Clone)").GetComponentInChildren<UISprite>().alpha, 3);
		// The swap is expected on the next frame: the orbit camera is shown and its x, set to 40
		// above, is back at 0.
		Host.Frame();
		Assert.Equal(3, Shown());
		Assert.Equal(0, orbit.x);
		Host.Run(0.6f);
		Assert.Same(cams[3].transform, cm.Boussole.GetComponent<ConnectTransform>().connectedTransform);
		Assert.Equal(Vector3.zero, cams[4].transform.position);
		Assert.False(info.bIsOpen);
		// GameObject.Find skips destroyed objects, so null here means the fade clone was destroyed
		// after the switch.
		Host.Run(0.6f);
		Assert.Null(GameObject.Find("Fade(Clone)"));
		Assert.Empty(Host.Errors);
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	[InlineData(4)]
	public void StartShowsOnlyTheCameraOfItsMode(int mode)
	{
		Scene((Mode)mode);
		Host.Frame();
		Assert.Equal(mode, Shown());
		// Modes 0 to 2 each show their own facade camera, but cameraMode is expected to read back
		// as Facade (0) for all three; Orbital and Pieton keep their value.
		Assert.Equal(mode < 3 ? 0 : mode, (int)cm.cameraMode);
	}

	[Theory]
	[InlineData("SetFacadeCam", null, 0, true)]
	[InlineData("SetFacadeBCam", null, 1, true)]
	[InlineData("SetFacadeCCam", null, 2, true)]
	[InlineData("SetPietonCam", null, 4, false)]
	[InlineData("SetPietonCam", true, 4, true)]
	public void SettersShowTheirCameraAndResetThePietonPoseUnlessAskedNot(string setter, object arg, int shown, bool reset)
	{
		Scene(Mode.Orbital);
		Host.Frame();
		cams[4].transform.position = Vector3.one;
		// SendMessage passes arg as the first parameter only when it is not null; with null the
		// setter runs with its parameter's default, which is expected to leave the pieton pose
		// alone.
		cm.gameObject.SendMessage(setter, arg);
		Host.Run(2);
		Assert.Equal(shown, Shown());
		Assert.Equal(shown < 3 ? Mode.Facade : Mode.Pieton, cm.cameraMode);
		Assert.Equal(reset ? Vector3.zero : Vector3.one, cams[4].transform.position);
	}

	[Fact]
	public void RequestsDuringAFadeOnlySetTheMode()
	{
		Scene(Mode.Facade);
		cm.Boussole = null;
		Host.Frame();
		cm.SetOrbitalCam();
		cm.SetPietonCam();
		// The second request comes during the first fade and is expected to start no second
		// TweenAlpha, yet its mode still wins: index 4 is shown in the end.
		Assert.Single(UnityEngine.Object.FindObjectsOfType<TweenAlpha>());
		Host.Run(2);
		Assert.Equal(4, Shown());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void MobileDoubleTapGoesToTheNextModeUnlessFading()
	{
		Scene(Mode.FacadeB);
		Host.Frame();
		Input.touches = new[] { new Touch { tapCount = 2 } };
		cm.SwicthCameraMode();
		Application.platform = RuntimePlatform.Android;
		Input.touches = new[] { new Touch { tapCount = 1 } };
		cm.SwicthCameraMode();
		Assert.Equal(Mode.Facade, cm.cameraMode);
		Input.touches = new[] { new Touch { tapCount = 2 } };
		foreach (int next in new[] { 3, 4, 0 })
		{
			cm.SwicthCameraMode();
			// The second call lands during the fade the first one started, so each round is
			// expected to advance exactly one mode: Orbital, Pieton, then back to Facade.
			cm.SwicthCameraMode();
			Host.Run(2);
			Assert.Equal(next, Shown());
		}
	}

	[Fact]
	public void PanelsPlayTheirTweensAndTheFacadePanelTurnsSalesPlanOff()
	{
		Scene(Mode.Facade);
		cm.threeDLevelManager.PDVEnabled = true;
		Host.Frame();
		foreach (Vector3 end in new[] { Vector3.up, Vector3.zero, Vector3.up })
		{
			cm.ToggleFacadePanel();
			cm.ToggleMinimapPanel();
			Assert.False(cm.threeDLevelManager.PDVEnabled);
			Host.Run(1.1f);
			Assert.Equal(end, cm.facadePanelTween.transform.localPosition);
			Assert.Equal(end, cm.MinimapPanelTween.transform.localPosition);
		}
	}

	[Fact]
	public void LeftDragTurnsAroundTheTargetAndTheCameraEasesThere()
	{
		MouseOrbitCS o = Orbit();
		Host.Frame();
		Vector3 start = o.transform.position;
		Input.mouseButtons[0] = true;
		Input.axes["Mouse X"] = 1;
		o.MyDrag();
		// A Mouse X of 1 is expected to yaw 5 degrees, putting the Dummy 60 units, the orbit
		// distance, behind the target at the origin, turned 5 degrees about y.
		Near(Quaternion.Euler(0, 5, 0) * new Vector3(0, 0, -60), o.Dummy.position);
		Host.Frame();
		Near(Vector3.Lerp(start, o.Dummy.position, 0.2f), o.transform.position);
		Host.Run(2);
		Near(o.Dummy.position, o.transform.position);
	}

	[Fact]
	public void OneTouchOrbitsAndMobileIgnoresTheMouse()
	{
		MouseOrbitCS o = Orbit();
		Host.Frame();
		Application.platform = RuntimePlatform.Android;
		Input.mouseButtons[0] = true;
		Input.axes["Mouse X"] = 1;
		o.MyDrag();
		Assert.Equal(0, o.x);
		// The mouse was ignored on Android; this touch moving (100, 40) is expected to give x 6.25
		// and y -1.2, that is 0.0625 per pixel across and -0.03 per pixel up.
		Input.touches = new[] { new Touch { deltaPosition = new Vector2(100, 40), deltaTime = 1 / 30f } };
		o.MyDrag();
		Assert.Equal(6.25f, o.x, 3);
		Assert.Equal(-1.2f, o.y, 3);
	}

	[Fact]
	public void TouchFrameDrivesTheOrbitWhenTheMouseAxesAreStill()
	{
		MouseOrbitCS o = Orbit();
		Check1 c = Add<Check1>("Frame");
		c.m_Initialised = true;
		c.touchCount = 1;
		c.TouchData.m_x = 12000;
		Host.Frame();
		Host.Frame();
		Input.mouseButtons[0] = true;
		o.MyDrag();
		Assert.Equal(0, o.x, 3);
		// m_x was unchanged over the first frames, so x stayed 0; a rise of 12000 is expected to
		// turn x by 5, as a Mouse X of 1 does in the mouse tests.
		c.TouchData.m_x = 24000;
		Host.Frame();
		o.MyDrag();
		Assert.Equal(5, o.x, 3);
	}

	[Fact]
	public void RightDragPansTheTargetOnTheGroundAndResetGoesBack()
	{
		MouseOrbitCS o = Orbit(30);
		o.distance = 100;
		o.target.position = new Vector3(0, 2, 0);
		Host.Frame();
		Vector3 dummy = o.Dummy.position;
		Input.mouseButtons[1] = true;
		Input.axes["Mouse X"] = Input.axes["Mouse Y"] = 1;
		o.MyDrag();
		// The right-button pan is expected to move the target from (0, 2, 0) to (-1.25, 0, -0.6),
		// dropping it onto the ground at y 0.
		Near(new Vector3(-1.25f, 0, -0.6f), o.target.position);
		Input.mouseButtons[0] = true;
		o.MyDrag();
		Input.mouseScrollDelta = new Vector2(0, 4);
		o.MyZoom();
		o.ResetPosition();
		Near(new Vector3(0, 2, 0), o.target.position);
		Near(dummy, o.Dummy.position);
	}

	[Fact]
	public void ZoomStaysWithinItsLimitsAndSmallPinchesAreDroppedOnAndroid()
	{
		MouseOrbitCS o = Orbit();
		Host.Frame();
		void Pinch(float d)
		{
			Input.touches = new[] { new Touch { deltaPosition = new Vector2(-d, 0) }, new Touch { position = new Vector2(100, 0), deltaPosition = new Vector2(d, 0) } };
			o.MyDrag();
		}
		// From distance 60 a scroll of 4 is expected to give 57; a scroll of -100 is clamped at
		// 100, and a later +100 at 50.
		Input.mouseScrollDelta = new Vector2(0, 4);
		o.MyZoom();
		Assert.Equal(57, o.distance, 3);
		Input.mouseScrollDelta = new Vector2(0, -100);
		o.MyZoom();
		Assert.Equal(100, o.distance);
		// The fingers start 100 apart and each moves 12 outwards, a spread of 24 expected to take
		// 2 off the distance; on Android the same pinch is dropped.
		Pinch(12);
		Assert.Equal(98, o.distance, 3);
		Application.platform = RuntimePlatform.Android;
		Pinch(12);
		Assert.Equal(98, o.distance, 3);
		Input.touches = new Touch[0];
		Input.mouseScrollDelta = new Vector2(0, 100);
		o.MyZoom();
		Assert.Equal(50, o.distance);
	}

	[Fact]
	public void PitchAt90GivesAnOrthographicTopView()
	{
		MouseOrbitCS o = Orbit();
		o.yMaxLimit = 90;
		Host.Frame();
		Input.mouseButtons[0] = true;
		Input.axes["Mouse X"] = 1;
		// Mouse Y of -100 drives the pitch to its 90 limit, where the camera is expected to turn
		// orthographic with size 30, half the distance of 60, and to ignore Mouse X.
		Input.axes["Mouse Y"] = -100;
		o.MyDrag();
		Assert.True(o.camera.orthographic);
		Assert.Equal(30, o.camera.orthographicSize);
		Assert.Equal(0, o.x);
		Input.axes["Mouse Y"] = 1;
		o.MyDrag();
		Assert.False(o.camera.orthographic);
	}

	[Fact]
	public void UiBlockerUnderThePointerAndAnInactiveCameraStopDrags()
	{
		MouseOrbitCS o = Orbit();
		o.IsUIBlocker = true;
		GameObject blocker = Pointed();
		blocker.tag = "UIBLOCKER";
		Host.Frame();
		Input.mouseButtons[0] = true;
		Input.axes["Mouse X"] = 1;
		// The collider tagged UIBLOCKER lies under the pointer, so the drag is expected to do
		// nothing until the tag is cleared; deactivating the camera later stops drags too.
		o.MyDrag();
		Assert.Equal(0, o.x);
		blocker.tag = "Untagged";
		o.MyDrag();
		Assert.Equal(5, o.x, 3);
		o.gameObject.SetActive(false);
		o.MyDrag();
		Assert.Equal(5, o.x, 3);
	}

	[Fact]
	public void LongPressShowsTheLoaderThenStartsTheWalkWhereItPointed()
	{
		Scene(Mode.Orbital);
		Pointed();
		Host.Frame();
		orbit.LongClickDown();
		// No loader after 0.9 s, one under LoaderParent after 1.1 s; three seconds later the
		// walking camera is expected 1 unit above the pointed ground point (3, 0, 4).
		Host.Run(0.9f);
		Assert.Equal(0, orbit.LoaderParent.transform.childCount);
		Host.Run(0.2f);
		Assert.Equal(1, orbit.LoaderParent.transform.childCount);
		Host.Run(3);
		Assert.Equal(4, Shown());
		Near(new Vector3(3, 1, 4), cams[4].transform.position);
	}

	[Fact]
	public void LongPressNeedsOrbitalModeAndReleaseOrDragCancelsIt()
	{
		Scene(Mode.Facade);
		Host.Frame();
		orbit.LongClickDown();
		Assert.Equal(MouseOrbitCS.LongClickState.Sleep, orbit.longClickState);
		cm.SetOrbitalCam();
		Host.Run(2);
		foreach (Action cancel in new Action[] { orbit.LongClickUp, orbit.LongClickDragBegin })
		{
			orbit.LongClickDown();
			Host.Run(1.1f);
			// Releasing or starting a drag 1.1 s into the press, past the point where the other
			// test already sees a loader, must leave no loader and keep the Orbital mode.
			cancel();
			Host.Run(1.5f);
			Assert.Equal(0, orbit.LoaderParent.transform.childCount);
			Assert.Equal(Mode.Orbital, cm.cameraMode);
		}
	}
}
