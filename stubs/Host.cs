// Stand-in for the Unity engine (not Unity itself): the frame loop, and the small public entry
// with which a host builds scenes and steps frames, as Unity's player would.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		internal static List<GameObject> objects = new List<GameObject>();
		static List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string pendingScene;
		static bool building, inFrame;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>Registers a scene for SceneManager.LoadScene; build makes its objects.</summary>
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Makes objects as a loaded scene holds them: every Awake runs once build has set all fields.</summary>
		static void Build(Action build)
		{
			building = true;
			try { build(); }
			finally { building = false; }
			foreach(GameObject go in objects.ToArray())
				if(ReferenceEquals(go.transform.parent, null))
					AwakeTree(go);
		}

		/// <summary>One frame: Start, Update, coroutines, then due destruction and a pending scene load.</summary>
		public static void Step(float deltaTime = 1 / 60f)
		{
			inFrame = true;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			List<Behaviour> live = new List<Behaviour>();
			foreach(GameObject go in objects.ToArray())
				foreach(Component c in go.components.ToArray())
					if(c is Behaviour)
						live.Add((Behaviour) c);
			foreach(Behaviour b in live)
				if(Runs(b) && !b.started) {
					b.started = true;
					Call(b, "Start", null);
				}
			// Only Start, Update and coroutines are driven. Unity would also call OnEnable,
			// FixedUpdate and LateUpdate, which this loop never does.
			foreach(Behaviour b in live)
				if(Runs(b) && b.started)
					Call(b, "Update", null);
			foreach(Behaviour b in live)
				if(b is MonoBehaviour && !b.destroyed && b.gameObject.activeInHierarchy)
					foreach(Coroutine c in ((MonoBehaviour) b).coroutines.ToArray())
						if(!c.stopped && c.waitUntil <= Time.time)
							((MonoBehaviour) b).Advance(c);
			Input.EndFrame();
			foreach(KeyValuePair<Object, float> d in toDestroy.ToArray())
				if(d.Value <= Time.time) {
					toDestroy.Remove(d);
					DestroyNow(d.Key);
				}
			inFrame = false;
			if(pendingScene != null)
				LoadNow();
		}

		/// <summary>Back to an empty scene at time zero, with no keys, saves, scenes or drawings.</summary>
		public static void Reset()
		{
			foreach(GameObject go in objects.ToArray())
				DestroyNow(go);
			toDestroy.Clear();
			scenes.Clear();
			pendingScene = null;
			Time.time = Time.deltaTime = 0;
			Time.timeScale = 1;
			Input.Reset();
			PlayerPrefs.DeleteAll();
			Gizmos.drawn.Clear();
		}

		internal static void Load(string name)
		{
			pendingScene = name;
			// Outside a frame the scene is built at once, whereas Unity's LoadScene always
			// finishes in a later frame.
			if(!inFrame)
				LoadNow();
		}

		static void LoadNow()
		{
			string name = pendingScene;
			pendingScene = null;
			foreach(GameObject go in objects.ToArray())
				DestroyNow(go);
			toDestroy.Clear();
			Build(scenes[name]);
		}

		static bool Runs(Behaviour b)
		{
			return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		internal static void Awake(Component c)
		{
			if(building || c.awoken)
				return;
			c.awoken = true;
			Call(c, "Awake", null);
		}

		internal static void AwakeTree(GameObject go)
		{
			if(!go.activeInHierarchy)
				return;
			foreach(Component c in go.components.ToArray())
				Awake(c);
			foreach(Transform child in go.transform.children.ToArray())
				AwakeTree(child.gameObject);
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if(!ReferenceEquals(obj, null))
				toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void DestroyNow(Object obj)
		{
			// No OnDisable or OnDestroy message is sent, though Unity sends them on destruction.
			obj.destroyed = true;
			if(obj is GameObject) {
				GameObject go = (GameObject) obj;
				objects.Remove(go);
				foreach(Component c in go.components)
					c.destroyed = true;
				foreach(Transform child in go.transform.children.ToArray())
					DestroyNow(child.gameObject);
				go.transform.parent = null;
			}
			else if(obj is Component)
				((Component) obj).gameObject.components.Remove((Component) obj);
		}

		/// <summary>A message method on the class or its base classes, public or not.</summary>
		internal static MethodInfo Find(Type type, string name, int parameters)
		{
			string key = type.FullName + "." + name + "/" + parameters;
			MethodInfo found;
			if(methods.TryGetValue(key, out found))
				return found;
			for(Type t = type; t != null && found == null; t = t.BaseType)
				foreach(MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if(m.Name == name && m.GetParameters().Length == parameters)
						found = m;
			methods[key] = found;
			return found;
		}

		internal static void Call(Component c, string name, object value)
		{
			MethodInfo m = value != null ? Find(c.GetType(), name, 1) : null;
			object[] args = m != null ? new object[] { value } : null;
			if(m == null)
				m = Find(c.GetType(), name, 0);
			if(m == null)
				return;
			try { m.Invoke(c, args); }
			catch(TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}
	}
}
