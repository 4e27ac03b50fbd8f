// The console player, the Unity host's part: scenes built in code, assets, and the user and the
// device played from commands on standard input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
	// The objects the scenes build, by name: `show` finds inactive ones too.
	static Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();
	/// <summary>
	/// Built once in Main and passed to Host.AddResource, which drops it from the scene list, so
	/// scene loads never destroy it; Main3D gives this same object to the orbit camera as its
	/// Loader.
	/// </summary>
	static GameObject loader;

	static Vector3 V(float x, float y, float z = 0) => new Vector3(x, y, z);

	/// <summary>
	/// Creates an object, records it in `named` and places it at (x, y, z) relative to its parent,
	/// or in the world without one; Go("InfoPanel", info, 0, -200) sits 200 below Info.
	/// </summary>
	static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
	{
		GameObject g = new GameObject(name) { tag = tag };
		// A later object with the same name replaces the entry, so `show` and `set` reach the last
		// one built under that name.
		named[name] = g;
		if (parent)
			g.transform.parent = parent.transform;
		g.transform.localPosition = V(x, y, z);
		return g;
	}

	/// <summary>
	/// The setter runs right after AddComponent, before the next Host.Frame, so each component's
	/// fields are filled in before its Start can run.
	/// </summary>
	static T Add<T>(GameObject g, Action<T> set = null) where T : Component, new()
	{
		T c = g.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	static GameObject Cam(string name, float x, float y, float z, float pitch, float yaw, string tag = "MainCamera")
	{
		GameObject g = Go(name, null, x, y, z, tag);
		g.transform.eulerAngles = V(pitch, yaw);
		Add<Camera>(g);
		return g;
	}

	// A panel tween, disabled so that it waits for PlayForward/PlayReverse.
	static TweenPosition Tween(GameObject g, Vector3 from, Vector3 to) =>
		Add<TweenPosition>(g, t => { t.enabled = false; t.duration = 0.3f; t.from = from; t.to = to; });

	static GameObject Flat(string name, GameObject parent, float x, float y, string tag, GameObject levelManager)
	{
		GameObject g = Go(name, parent, x, y, 10, tag);
		Add<Button>(g);
		Add<MessageSender>(g, m => m.SendMessageTo = levelManager);
		return g;
	}

	// LevelManager with its tooltip, label and five type toggles (all on).
	static GameObject LevelUI(ThreeDLevelManager levels, params string[] levelList)
	{
		// The tooltip starts at y -400, the tween's from value, so it rests there until the tween
		// plays forward to -300.
		GameObject tip = Go("Tooltip", null, 0, -400);
		LevelManager l = Add<LevelManager>(Go("LevelManager"), m => { m.threeDLevelManager = levels; m.levelList.AddRange(levelList); m.tweenTooltip = Tween(tip, V(0, -400), V(0, -300)); m.appartLabel = Add<UILabel>(Go("TooltipLabel", tip)); });
		// Fills the public fields ToggleT1 to ToggleT5 by name through reflection, each toggle on
		// and stacked at x -450 with y 260, 220, 180, 140, 100.
		for (int i = 1; i <= 5; i++)
			typeof(LevelManager).GetField("ToggleT" + i).SetValue(l, Add<UIToggle>(Go("ToggleT" + i, null, -450, 300 - 40 * i), t => t.value = true));
		return l.gameObject;
	}

	static void Intro()
	{
		Cam("IntroCam", 0, 0, -10, 0, 0);
		Add<UILabel>(Go("Splash"), l => l.text = "Residence");
		Add<AutoFill>(Add<UISprite>(Go("ProgressBar"), s => s.fillAmount = 0).gameObject);
		Add<GenerateXML>(Go("PlacemarkWriter"));
		Add<LoadSceneAfterTime>(Go("SceneLoader"), l => { l.nameScene = "Main"; l.time = 1; l.fade = true; });
	}

	static void Main3D()
	{
		// A 400 by 1 by 400 box centred 0.5 below the origin, so its top face is the plane y = 0.
		Add<BoxCollider>(Go("Ground", null, 0, -0.5f), b => b.size = V(400, 1, 400));
		// The orbital camera precedes CamManager: its Start runs before CamManager hides it.
		GameObject target = Go("OrbitTarget"), orbital = Cam("OrbitalCam", 0, 30, -52, 30, 0), pieton = Cam("PietonCam", 0, 1.7f, -30, 0, 0);
		MouseOrbitCS orbit = Add<MouseOrbitCS>(orbital, m => { m.target = target.transform; m.Dummy = Go("Dummy").transform; m.distance = 60; m.LoaderParent = Go("LoaderParent"); m.Loader = loader; m.FP = pieton; });
		Add<BlockRotation>(pieton);
		Add<UICamera>(Cam("UICamera", 0, 50, 0, 90, 0, "Untagged")).camera.orthographic = true;
		Add<BoxCollider>(Go("Blocker", null, 4, 0.5f, 0, "UIBLOCKER"), b => b.size = V(2, 1, 2));
		Add<Check1>(Go("TouchFrame"));
		ThreeDLevelManager levels = Add<ThreeDLevelManager>(Go("ThreeDLevelManager"));
		GameObject lm = LevelUI(levels, "Plan de masse", "R0", "R1", "R2");
		Go("PlanDeMasse", null, 0, 0, 10, "Plan de masse");
		string[] flats = { "A01 2", "A02 3", "A11 1", "A12 3", "A21 4", "A22 5" };
		for (int i = 0; i < flats.Length; i++)
		{
			string name = flats[i].Split(' ')[0];
			// Two flats per level: x alternates -4 and 4, y rises 3 per level from 1.5, and the
			// tag names the level; i = 3 ("A12 3") gives x 4, y 4.5, tag R1.
			GameObject g = Flat(name, null, i % 2 * 8 - 4, i / 2 * 3 + 1.5f, "R" + i / 2, lm);
			// The type is the digit at index 4 ('3' - '0' = 3 for A12); capturing i is fine
			// because Add runs the setter before the loop moves on.
			Add<AppartType>(g, a => a.appartType = flats[i][4] - '0');
			Add<BoxCollider>(g);
			Add<MeshRenderer>(g);
			new[] { levels.R0GoEx, levels.R1GoEx, levels.R2GoEx }[i / 2].Add(g);
			// The label sits two levels below the flat (flat, Tag, Label), so its grandparent is
			// the flat.
			Add<LabelGetGrandParentName>(Add<UILabel>(Go(name + "Label", Go(name + "Tag", g))).gameObject);
		}
		Add<JardiniereManager>(Go("Jardinieres"));
		// Two planters per letter A to F, tagged by letter: x is the character code times 3 minus
		// 200 ('A' is 65, giving -5; 'F' gives 10) and z is -15 or -10.
		foreach (char c in "ABCDEF")
			for (int i = 1; i <= 2; i++)
				Add<MeshRenderer>(Go("Planter" + c + i, null, c * 3 - 200, 0, 5 * i - 20, "Jardiniere" + c));
		GameObject pass = Go("Password", null, 0, 200), legende = Go("Legende", null, 450, 0);
		Add<UISprite>(pass);
		Add<UIInput>(pass, u => u.label = Add<UILabel>(Go("PasswordLabel", pass)));
		Add<TweenPosition>(legende, t => t.enabled = false);
		Add<InitTweenLegend>(legende);
		Add<LockPlanDeVente>(pass, k => { k.planDeVente = Go("PlanDeVente"); k.legende = legende; k.recherche = Go("Recherche"); });
		GameObject info = Go("Info", null, 400, 300);
		Add<TweenAlpha>(Add<UISprite>(Go("InfoHint", info)).gameObject, t => t.to = 0.3f);
		GameObject infoPanel = Go("InfoPanel", info, 0, -200);
		Add<BoxCollider>(infoPanel);
		Tween(infoPanel, V(0, 0), V(0, -200));
		InfoManager im = Add<InfoManager>(info, m => { m.infoPanel = infoPanel; m.bIsOpen = true; m.arrowTween = Add<TweenRotation>(Go("InfoArrow", info), t => { t.enabled = false; t.to = V(0, 0, 180); }); });
		Add<CamManager>(Go("CamManager"), c =>
		{
			c.threeDLevelManager = levels;
			c.InfoManagerToSetAtCameraSwitches.Add(im);
			c.OrbitalCam = orbital;
			c.PietonCam = pieton;
			c.FacadeCam = Cam("FacadeCam", 0, 10, -40, 10, 0);
			c.FacadeCamB = Cam("FacadeCamB", 30, 10, -30, 10, -45);
			c.FacadeCamC = Cam("FacadeCamC", -30, 10, -30, 10, 45);
			c.facadePanelTween = Tween(Go("FacadePanel", null, 0, -600), V(0, -600), V(0, -300));
			c.MinimapPanelTween = Tween(Go("MinimapPanel", null, 700), V(700, 0), V(400, 0));
			c.Boussole = Add<ConnectTransform>(Go("Boussole", null, 450, -300)).gameObject;
			orbit.cammanager = c;
		});
		GameObject map = Go("Map");
		Add<Manager>(map);
		Add<MapManagerAccess>(map);
		GameObject bubble = Go("Bubble", null, 100), meta = Go("BubbleMeta", bubble);
		Add<BubbleManager>(Go("Bubbles"), b => { b.bubbleMeta = meta; b.bubbleRenderer = Add<MeshRenderer>(bubble); });
		foreach (string n in new[] { "Bubble1", "Bubble2", "BubbleGallery" })
			Go(n, meta, 0, 0, 0, "MetaBulle");
		Add<CameraFreeMove>(Cam("FreeCam", 100, 0, 0, 0, 0, "Untagged"));
		Add<TemplateManager>(Go("Template"), t => { t.regularFont = new Font { name = "Regular" }; t.boldFont = new Font { name = "Bold" }; t.heavyFont = new Font { name = "Heavy" }; t.mainColor = new Color(0, 0.3f, 0.6f); t.secondaryColor = new Color(1, 0.6f, 0); t.backgroundColor = Color.white; });
		Add<ApplyTemplateSettings>(Add<UILabel>(Go("Title", null, 0, 350), l => l.text = "Residence").gameObject, a => a.fontType = ApplyTemplateSettings.FontType.Bold);
		GameObject menu = Go("MenuButton", null, -450, 350);
		Add<UISprite>(menu);
		Add<Button>(menu);
		Add<UIButton>(menu, b => b.tweenTarget = menu);
		Add<ApplyTemplateSettings>(menu, a => a.colorType = ApplyTemplateSettings.ColorType.Secondary);
		Add<ApplyTemplateSettings>(Add<UIPopupList>(Go("MapTypeList", null, 450, 350)).gameObject, a => a.colorType = ApplyTemplateSettings.ColorType.Background);
		Add<ApplyTemplateSettings>(pass);
		Add<ApplyTemplateSettings>(Add<MeshRenderer>(Go("Building", null, 0, 5, 15)).gameObject);
		Add<InitMenuButtonsTweener>(Add<TweenPosition>(Go("MenuSphere", null, -400, -300, 0, "Sphere")).gameObject);
		Add<InitMenuButtonsTweener>(Add<TweenPosition>(Go("MenuItem", null, -400, -200)).gameObject);
		GameObject car = Go("Car", null, 20, 10, -20);
		Add<InitYAtGroundLevel>(car, i => i.YOffset = 0.5f);
		Add<InitYAtGroundLevel>(Go("Crane", null, 250, 30));
		Add<Wheels>(Go("Wheel", car), w => { w._Angle = 20; w._Period = 1; });
		Add<FloatingObject>(Go("Balloon", null, -20, 15), f => { f.xSpeed = 1; f.ySpeed = 2; f.xForce = 0.5f; f.yForce = 1; });
		Add<AutoRotate>(Go("Sign", Go("SignPost", null, 0, 5, 30)), a => a.scrollSpeed = 30);
		Add<Example>(Go("PdfExample"));
	}

	static void Orbit()
	{
		GameObject cam = Cam("OrbitCam", 0, 0, -500, 0, 0), canvas = Go("Canvas");
		Add<Canvas>(canvas);
		Add<InitCanvasCamera>(canvas);
		Add<AutoScaleFullScreen>(canvas);
		GameObject screen = Go("Screen", canvas), blur = Go("BlurScreen", canvas, 0, 0, 5), ngui = Go("NGUICamParent"), nguiCam = Go("NGUICam", ngui, 0, 0, -10);
		foreach (GameObject g in new[] { screen, blur })
		{
			Add<RectTransform>(g, r => r.sizeDelta = V(1024, 768));
			Add<RawImage>(g);
		}
		Add<Camera>(nguiCam);
		Add<CamScript>(nguiCam);
		Add<UICamera>(nguiCam);
		Add<CamOrbitale>(Go("RigCam", Go("OrbitRig", null, 0, 0, 50)), o => o.zoom = 20);
		// The prefix "Orbit_" matches the eight textures Orbit_00 to Orbit_07 that Main registers;
		// cam is OrbitCam's Camera component.
		Add<FakeOrbitController>(Go("FakeOrbit"), f => { f.image_prefix = "Orbit_"; f.screen = screen; f.blurScreen = blur; f.cam = cam.GetComponent<Camera>(); f.NGUIcamParent = ngui.transform; f.dummyTransform = Go("OrbitDummy").transform; f.dummyScreenTransform = Go("ScreenDummy", canvas).transform; f.tagTransform = Go("OrbitTag").transform; });
		// LevelUI(null) builds a LevelManager with no ThreeDLevelManager and an empty level list,
		// and flat B01 under Screen is aimed at it.
		Add<RectTransform>(Flat("B01", screen, 200, 50, "Untagged", LevelUI(null)));
		// What zooming in hides, and a collider in NGUICam's view that catches the pointer.
		Add<TweenAlpha>(Add<UISprite>(Go("Legend", null, -400, 300)).gameObject, t => { t.enabled = false; t.duration = 0.3f; t.to = 0; });
		Add<TweenScale>(Go("Badge", null, 400, 300), t => { t.enabled = false; t.duration = 0.3f; t.to = V(0, 0, 0); });
		Add<MeshRenderer>(Add<ParticleSystem>(Go("Sparkles")).gameObject);
		Add<BoxCollider>(Go("OrbitMenu", null, 3, 0, 0), b => b.size = V(2, 2, 2));
	}

	static void Main()
	{
		// Invariant culture makes float.Parse read "0.5" and the output print decimals with a dot
		// on any machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Host.Reset();
		GameObject fade = Go("Fade");
		Add<TweenAlpha>(fade, t => { t.from = t.to = 0; t.duration = 0.5f; });
		Add<UISprite>(Go("FadeSprite", fade));
		// AddResource takes Fade and its child out of the scene list, so Fade lives only as an
		// asset and no scene load destroys it.
		Host.AddResource("Fade", fade);
		loader = Go("Loader");
		Add<UISprite>(loader, s => s.fillAmount = 0);
		Add<AutoFill>(loader);
		Host.AddResource("Loader", loader);
		// Names Orbit_00 to Orbit_07 ("Orbit_0" + 0..7) and the three bubble textures, all 1920 by
		// 1080.
		foreach (string n in Enumerable.Range(0, 8).Select(i => "Orbit_0" + i).Concat(new[] { "Bubble1", "Bubble2", "BubbleGallery" }))
			Host.AddResource(n, new Texture2D(1920, 1080) { name = n });
		// Fade, FadeSprite and Loader went into `named` through Go; clearing keeps them out of
		// `show` and `set`, while the field `loader` still holds the Loader.
		named.Clear();
		Host.AddScene("Intro", Intro);
		Host.AddScene("Main", Main3D);
		Host.AddScene("Orbit", Orbit);
		Input.mousePosition = V(Screen.width / 2, Screen.height / 2);
		// Intro is built now but no frame has run, so its Start methods wait for the first command
		// that runs a frame.
		Host.LoadScene("Intro");
		Console.WriteLine("Scene Intro. Commands: run send click type drag scroll touch pinch pointer set platform load show quit");
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			try
			{
				if (w.Length > 0 && !w[0].StartsWith("#"))
					Do(w);
			}
			catch (Exception e)
			{
				// A NullReferenceException usually means click or type on an object without that
				// component; IndexOutOfRange means a missing word, such as `run` with no seconds.
				// Script errors inside a frame are caught by Host and don't reach here.
				Console.WriteLine(e is NullReferenceException ? "no Button or UIInput there" : e is IndexOutOfRangeException ? "missing argument" : "error: " + e.Message);
			}
		}
	}

	// Each action takes one frame, as a user's action does in Unity.
	static void Do(string[] w)
	{
		if (w[0] == "run")
		{
			Host.Run(float.Parse(w[1]));
			Camera main = Camera.main;
			Console.WriteLine($"[{Time.time:0.00}s, scene {Application.loadedLevelName}, camera {(main ? main.name : "none")}]");
			return;
		}
		if (w[0] == "platform")
		{
			Application.platform = Enum.Parse<RuntimePlatform>(w[1]);
			return;
		}
		if (w[0] == "load" || w[0] == "pointer")
		{
			if (w[0] == "load")
				Host.LoadScene(w[1]);
			else
				Input.mousePosition = V(float.Parse(w[1]), float.Parse(w[2]));
			Host.Frame();
			return;
		}
		if (!"send click type drag scroll touch pinch set show".Split(' ').Contains(w[0]))
		{
			Console.WriteLine("unknown command " + w[0]);
			return;
		}
		GameObject g = GameObject.Find(w[1]);
		// True only when a scene built this name and its object isn't destroyed (Unity's bool
		// conversion); it tells a built object Find didn't return from a name that never existed.
		bool known = named.TryGetValue(w[1], out GameObject n) && n;
		// As the Inspector does, `set` reaches inactive objects too.
		if (!g && known && (w[0] == "show" || w[0] == "set"))
			g = n;
		if (!g)
		{
			Console.WriteLine((known ? "inactive object " : "no object ") + w[1]);
			return;
		}
		switch (w[0])
		{
		case "send":
			Send(g, w[2], w.Skip(3).ToArray());
			break;
		case "set":
			// The first component whose class name matches exactly; `set InfoPanel TweenPosition
			// duration 1` sets that tween's duration, the value being every word after the path.
			Component component = g.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == w[2]);
			if (!component)
			{
				Console.WriteLine("no component " + w[2] + " on " + w[1]);
				return;
			}
			SetPath(component, w[3].Split('.'), string.Join(" ", w.Skip(4)));
			break;
		case "click":
			g.GetComponent<Button>().onClick.Invoke();
			break;
		case "type":
			g.GetComponent<UIInput>().value = string.Join(" ", w.Skip(2));
			break;
		case "drag":
			// `drag Obj Method dx dy [right]`: the left button unless the sixth word is right.
			Input.mouseButtons[w.Length > 5 && w[5] == "right" ? 1 : 0] = true;
			Input.axes["Mouse X"] = float.Parse(w[3]);
			Input.axes["Mouse Y"] = float.Parse(w[4]);
			break;
		case "scroll":
			Input.mouseScrollDelta = new Vector2(0, float.Parse(w[3]));
			break;
		case "touch":
			Input.touches = new[] { new Touch { position = Input.mousePosition, deltaPosition = new Vector2(float.Parse(w[3]), float.Parse(w[4])), deltaTime = Time.deltaTime, tapCount = w.Length > 5 ? int.Parse(w[5]) : 1, phase = TouchPhase.Moved } };
			break;
		case "pinch":
			// Two fingers either side of the pointer, 200 pixels apart before the frame and 200 + d after.
			float d = float.Parse(w[3]);
			// For d = 50: fingers at 125 left and right of the pointer with deltas of 25 outward,
			// so they were 200 apart a frame earlier and 250 apart now.
			Input.touches = new[] { -1, 1 }.Select(side => new Touch { position = Input.mousePosition + V(side * (200 + d) / 2, 0), deltaPosition = new Vector2(side * d / 2, 0), deltaTime = Time.deltaTime, tapCount = 1, phase = TouchPhase.Moved }).ToArray();
			break;
		default:
			Show(g);
			return;
		}
		// A gesture sends its method with the input held for the frame, then releases the input.
		if (w[0] == "drag" || w[0] == "scroll" || w[0] == "touch" || w[0] == "pinch")
			g.SendMessage(w[2]);
		Host.Frame();
		// Clearing after the frame keeps each gesture to exactly one frame; the pointer position
		// is not reset.
		Input.touches = new Touch[0];
		Input.mouseButtons = new bool[3];
		Input.axes.Clear();
		Input.mouseScrollDelta = Vector2.zero;
	}

	// SendMessage with any number of arguments: the words go to the parameters in order, the last
	// parameter takes the rest of them, and parameters left out take their defaults.
	static void Send(GameObject g, string method, string[] words)
	{
		// Every component on the object that has the method gets the call; an overloaded name
		// makes GetMethod throw, which Main prints as an error.
		foreach (Component c in g.GetComponents<Component>())
		{
			MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null)
				continue;
			ParameterInfo[] ps = m.GetParameters();
			// For (string a, int b, string c = "x") and words hi 3 one two: a = hi, b = 3, c =
			// "one two"; with only hi, b gets null, which Invoke passes as 0, and c keeps "x".
			object[] args = ps.Select((p, i) => i < words.Length ? To(i == ps.Length - 1 ? string.Join(" ", words.Skip(i)) : words[i], p.ParameterType) : p.HasDefaultValue ? p.DefaultValue : null).ToArray();
			try
			{
				m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				// Only the called method's own exceptions are caught here, and the other
				// components still get the call; a word that won't convert throws earlier and
				// reaches Main.
				Console.Error.WriteLine(e.InnerException);
			}
		}
	}

	/// <summary>
	/// Strings pass as they are, enum names match ignoring case, and other types go through
	/// Convert.ChangeType with the invariant culture, so "1.5" becomes a float; a type it can't
	/// convert to, such as Vector3, throws.
	/// </summary>
	static object To(string s, Type t) => t == typeof(string) ? s : t.IsEnum ? Enum.Parse(t, s, true) : Convert.ChangeType(s, t, CultureInfo.InvariantCulture);

	// A public field or property, as the Inspector sets it; a dotted path reaches a field of a field,
	// and a struct on the way is written back.
	static object SetPath(object target, string[] path, string value)
	{
		MemberInfo m = target.GetType().GetMember(path[0]).FirstOrDefault(x => x is FieldInfo || x is PropertyInfo) ?? throw new ArgumentException("no field " + path[0]);
		FieldInfo f = m as FieldInfo;
		PropertyInfo p = m as PropertyInfo;
		Type type = f?.FieldType ?? p.PropertyType;
		// For size.x on a BoxCollider: this level reads size, a Vector3 boxed as a copy, the
		// recursive call sets x on that copy and returns it, and as Vector3 is a value type it is
		// written back below.
		object v = path.Length == 1 ? To(value, type) : SetPath(f != null ? f.GetValue(target) : p.GetValue(target), path[1..], value);
		// A reference-type member was changed in place by the recursive call, so only the last
		// step and value types need the write.
		if (path.Length == 1 || type.IsValueType)
		{
			if (f != null)
				f.SetValue(target, v);
			else
				p.SetValue(target, v);
		}
		return target;
	}

	/// <summary>
	/// Show's walk up the class chain stops at these, so only members declared below them are
	/// printed; every component reaches Component, so the walk ends.
	/// </summary>
	static readonly Type[] engineBases = { typeof(UnityEngine.Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

	static void Show(GameObject g)
	{
		Transform t = g.transform;
		Console.WriteLine($"{g.name}: active {g.activeInHierarchy}, tag {g.tag}, position {t.position}, angles {t.eulerAngles}, scale {t.localScale}, children [{string.Join(" ", Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).name))}]");
		BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
		foreach (Component c in g.GetComponents<Component>().Where(c => c.GetType() != typeof(Transform)))
		{
			List<string> parts = new List<string>();
			for (Type ty = c.GetType(); !engineBases.Contains(ty); ty = ty.BaseType)
			{
				// DeclaredOnly per level lists each member once, from the class that declares it;
				// indexers are skipped since GetValue would need an index.
				parts.AddRange(ty.GetFields(flags).Select(f => f.Name + "=" + Text(f.GetValue(c))));
				parts.AddRange(ty.GetProperties(flags).Where(p => p.CanRead && p.GetIndexParameters().Length == 0).Select(p => p.Name + "=" + Text(p.GetValue(c))));
			}
			Console.WriteLine($"  {c.GetType().Name}{(c is Behaviour b && !b.enabled ? " (disabled)" : "")}: {string.Join(", ", parts)}");
		}
	}

	/// <summary>
	/// Order matters: strings match before IEnumerable so they print quoted rather than as
	/// characters; a destroyed engine object prints null, and floats keep at most three decimals
	/// (0.33333 gives 0.333).
	/// </summary>
	static string Text(object v) => v switch
	{
		null => "null",
		string s => "\"" + s + "\"",
		float f => f.ToString("0.###"),
		Vector2 vector => $"({Text(vector.x)}, {Text(vector.y)})",
		Material m => $"Material({m.color}, {Text(m.mainTexture)})",
		ColorBlock b => $"ColorBlock(normal {b.normalColor}, highlighted {b.highlightedColor}, pressed {b.pressedColor}, disabled {b.disabledColor})",
		UnityEngine.Object o => o ? o.name : "null",
		IEnumerable e => "[" + string.Join(" ", e.Cast<object>().Select(Text)) + "]",
		_ => v.ToString(),
	};
}
