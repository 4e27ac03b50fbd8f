// Stand-in for the Unity engine's player loop and its static services (Time, Input, Screen,
// Application, Resources, Debug, Random). Unity can't run here: Host is the part the host program
// drives (frames, scenes, assets); the rest keeps Unity's names, with state the host sets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Object> pendingDestroy = new List<Object>();
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static string pendingScene;
		internal static int frameCount;

		/// <summary>Exceptions thrown by scripts; as in Unity they are logged and the frame goes on.</summary>
		public static List<Exception> Errors = new List<Exception>();

		/// <summary>Clears the world and every engine setting, for a new run.</summary>
		public static void Reset()
		{
			GameObject.all.Clear();
			coroutines.Clear();
			pendingDestroy.Clear();
			resources.Clear();
			scenes.Clear();
			Errors.Clear();
			pendingScene = null;
			frameCount = 0;
			Time.time = Time.timeSinceLevelLoad = 0;
			Input.touches = new Touch[0];
			Input.mouseButtons = new bool[3];
			Input.axes.Clear();
			Input.mouseScrollDelta = Vector2.zero;
			Input.mousePosition = Vector3.zero;
			Screen.width = 1024;
			Screen.height = 768;
			Application.platform = RuntimePlatform.LinuxPlayer;
			Application.loadedLevelName = string.Empty;
		}

		public static void AddScene(string name, Action build) => scenes[name] = build;

		/// <summary>An asset for Resources.Load; a prefab leaves the scene.</summary>
		public static void AddResource(string path, Object asset)
		{
			resources[path] = asset;
			if (asset is GameObject g)
				Unlist(g.transform);
		}

		static void Unlist(Transform t)
		{
			GameObject.all.Remove(t.gameObject);
			t.children.ForEach(Unlist);
		}

		/// <summary>Destroys every object not kept by DontDestroyOnLoad and builds the named scene.</summary>
		public static void LoadScene(string name)
		{
			pendingScene = null;
			if (!scenes.TryGetValue(name, out Action build))
			{
				Debug.Log("Level '" + name + "' couldn't be loaded");
				return;
			}
			foreach (GameObject g in GameObject.all.Where(g => g.transform.parent == null && !g.keep).ToList())
				DestroyNow(g);
			Application.loadedLevelName = name;
			Time.timeSinceLevelLoad = 0;
			build();
		}

		static IEnumerable<Behaviour> Live() =>
			GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).Where(b => b.enabled).ToList();

		static bool IsLive(Behaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

		static void Broadcast(string message)
		{
			foreach (Behaviour b in Live())
				if (IsLive(b))
					Call(b, message);
		}

		/// <summary>One frame: Start, Update, coroutines, LateUpdate, OnPreCull, Destroy, then time moves on.</summary>
		public static void Frame()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				List<Behaviour> starting = Live().Where(b => !b.started).ToList();
				if (starting.Count == 0)
					break;
				foreach (Behaviour b in starting.Where(b => !b.started && IsLive(b)))
				{
					b.started = true;
					if (Call(b, "Start") is IEnumerator routine)
						((MonoBehaviour)b).StartCoroutine(routine);
				}
			}
			Broadcast("Update");
			foreach (Coroutine c in coroutines.ToList())
				if (!c.done && c.resumeFrame < frameCount && Time.time >= c.resumeTime - 1e-4f)
					Step(c);
			Broadcast("LateUpdate");
			foreach (Camera cam in Live().OfType<Camera>())
				foreach (Behaviour b in cam.GetComponents<Behaviour>())
					if (IsLive(b))
						Call(b, "OnPreCull");
			foreach (Object o in pendingDestroy.ToList())
				DestroyNow(o);
			pendingDestroy.Clear();
			coroutines.RemoveAll(c => c.done);
			if (pendingScene != null)
				LoadScene(pendingScene);
			frameCount++;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
		}

		/// <summary>Runs frames until that many seconds have passed.</summary>
		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--)
				Frame();
		}

		static void DestroyNow(Object o)
		{
			if (o is GameObject g)
			{
				g.transform.parent?.children.Remove(g.transform);
				foreach (Transform t in g.transform.children.ToList())
					DestroyNow(t.gameObject);
				foreach (Component c in g.components)
					c.destroyed = true;
				GameObject.all.Remove(g);
			}
			else if (o is Component c)
				c.gameObject.components.Remove(c);
			o.destroyed = true;
		}

		internal static void Step(Coroutine c)
		{
			if (c.done || !c.owner || !c.owner.gameObject.activeInHierarchy)
			{
				c.done = true;
				return;
			}
			bool more = false;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Report(e);
			}
			c.done = !more;
			if (!more)
				return;
			if (!coroutines.Contains(c))
				coroutines.Add(c);
			c.resumeFrame = frameCount;
			c.resumeTime = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
		}

		internal static object Call(Behaviour b, string message)
		{
			Type t = b.GetType();
			if (!methods.TryGetValue((t, message), out MethodInfo m))
				methods[(t, message)] = m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.Name == message && x.GetParameters().Length == 0);
			return m == null ? null : Invoke(b, m, null);
		}

		internal static object Invoke(Object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
				return null;
			}
		}

		static void Report(Exception e)
		{
			Errors.Add(e);
			Console.Error.WriteLine(e);
		}
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at one sixtieth of a second here, so every Frame advances time by the same step;
		/// in Unity deltaTime is the measured length of the last frame.
		/// </summary>
		public static float deltaTime => 1 / 60f;
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>The state the host sets; it stays until the host changes it.</summary>
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static bool[] mouseButtons = new bool[3];
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
		public static bool GetMouseButton(int button) => mouseButtons[button];
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
		public static Vector2 mouseScrollDelta { get; set; }
		public static Vector3 mousePosition { get; set; }
	}

	public static class Screen
	{
		/// <summary>
		/// Settable here, 1024 by 768 by default; Unity's Screen.width and height are read-only and
		/// report the real display.
		/// </summary>
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
	}

	public enum RuntimePlatform { WindowsEditor, OSXEditor, LinuxPlayer, WindowsPlayer, Android, IPhonePlayer }

	public static class Application
	{
		/// <summary>
		/// Settable here so the host can switch it; in Unity Application.platform is read-only and
		/// reports the player actually running.
		/// </summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static int targetFrameRate { get; set; }
		public static string dataPath { get; set; } = AppContext.BaseDirectory.TrimEnd('/');
		public static string streamingAssetsPath => dataPath + "/StreamingAssets";
		public static string persistentDataPath => Path.Combine(dataPath, "persistent");
		public static string loadedLevelName { get; internal set; } = string.Empty;

		/// <summary>Opening the URL is the system's part: the stand-in prints it.</summary>
		public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);

		/// <summary>The load happens at the end of the frame.</summary>
		public static void LoadLevel(string name) => Host.pendingScene = name;
	}

	public static class Resources
	{
		public static Object Load(string path) => Host.resources.TryGetValue(path, out Object o) ? o : null;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Random
	{
		static System.Random generator = new System.Random();
		/// <summary>
		/// NextDouble never reaches 1, so max itself never comes back, whereas Unity's float Range
		/// includes both ends.
		/// </summary>
		public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
	}
}
