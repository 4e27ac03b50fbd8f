// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour). Unity can't run here; this keeps Unity's names and behaviour for the members
// src/ calls, and the Host class (Host.cs) runs the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;
		public virtual string name { get => objectName; set => objectName = value; }

		/// <summary>
		/// Only this conversion to bool knows about destruction; == is not overloaded here, so a
		/// destroyed object still compares unequal to null, whereas Unity's == reports it as null.
		/// </summary>
		public static implicit operator bool(Object o) => o != null && !o.destroyed;

		public static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = GameObject.Clone(source, map);
			copy.name = source.name + "(Clone)";
			foreach (Object o in map.Values.ToList())
				for (Type t = o.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(o) is Object v && map.TryGetValue(v, out Object mapped))
							f.SetValue(o, mapped);
			copy.transform.parentTransform = null;
			if (copy.activeInHierarchy)
				copy.AwakeAll();
			return map[original];
		}

		public static void Destroy(Object o)
		{
			if (o != null)
				Host.pendingDestroy.Add(o);
		}

		public static void DontDestroyOnLoad(Object o)
		{
			(o as GameObject ?? ((Component)o).gameObject).transform.root.gameObject.keep = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = GameObject.all.Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components.Where(c => type.IsInstanceOfType(c))).ToList<Object>();
			Object[] array = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(array);
			return array;
		}
		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public override string ToString() => name;
		internal Object Copy() => (Object)MemberwiseClone();
	}

	public sealed class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool keep;
		bool active = true;
		/// <summary>
		/// A plain field that takes any string, whereas Unity's tag setter throws for a tag not
		/// defined in the project.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			all.Add(this);
			transform = new Transform { gameObject = this };
			components.Add(transform);
		}

		internal static GameObject Clone(GameObject g, Dictionary<Object, Object> map)
		{
			GameObject c = (GameObject)g.Copy();
			map[g] = c;
			c.components = new List<Component>();
			all.Add(c);
			foreach (Component comp in g.components)
			{
				Component cc = (Component)comp.Copy();
				cc.gameObject = c;
				if (cc is Behaviour b)
					b.awoken = b.started = false;
				map[comp] = cc;
				c.components.Add(cc);
			}
			c.transform = (Transform)map[g.transform];
			c.transform.children = g.transform.children.Select(ch => Clone(ch.gameObject, map).transform).ToList();
			return c;
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			active = value;
			if (activeInHierarchy)
				AwakeAll();
		}

		internal void AwakeAll()
		{
			foreach (Behaviour b in GetComponentsInChildren<Behaviour>().Where(b => !b.awoken))
			{
				b.awoken = true;
				Host.Call(b, "Awake");
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			// As Unity's serializer does, public list fields start empty rather than null.
			foreach (FieldInfo f in typeof(T).GetFields().Where(f => f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) && f.GetValue(c) == null))
				f.SetValue(c, Activator.CreateInstance(f.FieldType));
			if (c is Transform t)
			{
				// A RectTransform takes the place of the plain Transform, as in Unity.
				t.CopyFrom(transform);
				components[0] = t;
				transform = t;
			}
			else
				components.Add(c);
			if (activeInHierarchy)
				AwakeAll();
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() =>
			components.OfType<T>().Concat(transform.children.Where(c => c.gameObject.activeSelf).SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
		public Collider collider => GetComponent<Collider>();

		/// <summary>
		/// Matches the exact name only, while Unity's GameObject.Find also takes a path with
		/// slashes through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

		/// <summary>Calls the named method on every component that has it, with value as its argument.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
			{
				MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				// A component without the method is skipped silently; Unity's SendMessage, whose
				// default option requires a receiver, logs an error when no component on the
				// object has it.
				if (m == null)
					continue;
				object[] args = m.GetParameters().Select((p, i) => i == 0 && value != null ? value : p.HasDefaultValue ? p.DefaultValue : null).ToArray();
				Host.Invoke(c, m, args);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
		public Camera camera => GetComponent<Camera>();
		public Collider collider => GetComponent<Collider>();
		public Renderer renderer => GetComponent<Renderer>();
	}

	public class Behaviour : Component
	{
		internal bool awoken, started;
		/// <summary>
		/// A plain field, so changing it runs no callback, whereas Unity's enabled setter calls
		/// OnEnable or OnDisable.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			Host.Step(c);
			return c;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			Coroutine c = new Coroutine { owner = this, name = methodName, routine = (IEnumerator)Host.Call(this, methodName) };
			Host.Step(c);
			return c;
		}

		/// <summary>Stops this behaviour's coroutines started under that name; as in Unity, one started from an IEnumerator runs on.</summary>
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Host.coroutines.Where(c => c.owner == this && c.name == methodName))
				c.done = true;
		}

		public static void print(object message) => Debug.Log(message);
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator routine;
		internal float resumeTime;
		internal int resumeFrame;
		internal bool done;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public abstract class PropertyAttribute : Attribute { }
}
