// Stand-in for the Unity engine (not Unity itself): objects, game objects, components and the
// transform hierarchy. A destroyed object equals null, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None = 0, DontSave = 52 }

	public class Object
	{
		public virtual string name { get; set; }
		public HideFlags hideFlags;
		internal bool destroyed;

		public static void Destroy(Object obj, float t = 0) { Host.ScheduleDestroy(obj, t); }

		public static T Instantiate<T>(T original) where T : Object
		{
			return Instantiate(original, Vector3.zero, Quaternion.identity, false);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Instantiate(original, position, rotation, true);
		}

		static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, bool place) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = GameObject.Copy(source, map);
			foreach(object c in map.Values)
				if(c is Component)
					Remap((Component) c, map);
			// Every copy starts active in this stub; in Unity a copy of an inactive original stays
			// inactive.
			copy.activeSelf = true;
			copy.name += "(Clone)";
			if(place) {
				copy.transform.position = position;
				copy.transform.rotation = rotation;
			}
			Host.AwakeTree(copy);
			return (T) map[original];
		}

		/// <summary>References into the copied hierarchy are pointed at the copy.</summary>
		static void Remap(Component c, Dictionary<object, object> map)
		{
			for(Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(c);
					if(v is Object && map.ContainsKey(v))
						f.SetValue(c, map[v]);
					else if(v is Object[]) {
						Array a = (Array) ((Array) v).Clone();
						for(int i = 0; i < a.Length; i++)
							if(a.GetValue(i) != null && map.ContainsKey(a.GetValue(i)))
								a.SetValue(map[a.GetValue(i)], i);
						f.SetValue(c, a);
					}
				}
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach(GameObject go in Host.objects.ToArray())
				if(go.activeInHierarchy)
					foreach(Component c in go.components)
						if(c is T && !c.destroyed)
							found.Add(c as T);
			return found.ToArray();
		}

		internal Object Clone() { return (Object) MemberwiseClone(); }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if(IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object) o : ReferenceEquals(o, null) && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Gives the name alone, where Unity appends the type in brackets.
		/// </summary>
		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; }

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			activeSelf = true;
			Attach(new Transform());
			Host.objects.Add(this);
		}

		public Transform transform { get { return (Transform) components[0]; } }

		public bool activeInHierarchy
		{
			get { return activeSelf && !destroyed && (ReferenceEquals(transform.parent, null) || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			if(value)
				Host.AwakeTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T) AddComponent(typeof(T)); }

		/// <summary>A Transform subclass such as RectTransform takes the place of the transform.</summary>
		public Component AddComponent(Type type)
		{
			Component c = (Component) Activator.CreateInstance(type, true);
			if(c is Transform) {
				c.gameObject = this;
				((Transform) c).Take(transform);
				components[0] = c;
			}
			else
				Attach(c);
			if(activeInHierarchy)
				Host.Awake(c);
			return c;
		}

		void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public T GetComponent<T>() where T : class
		{
			foreach(Component c in components)
				if(c is T && !c.destroyed)
					return c as T;
			return null;
		}

		public T GetComponentInChildren<T>() where T : class
		{
			if(!activeInHierarchy)
				return null;
			T found = GetComponent<T>();
			foreach(Transform child in transform.children)
				if(found == null)
					found = child.gameObject.GetComponentInChildren<T>();
			return found;
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach(GameObject go in Host.objects)
				if(go.tag == tag && go.activeInHierarchy)
					return go;
			return null;
		}

		/// <summary>Calls the named method on every component of this object that has it.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			if(!activeInHierarchy)
				return;
			foreach(Component c in components.ToArray())
				Host.Call(c, methodName, value);
		}

		internal static GameObject Copy(GameObject source, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.activeSelf = source.activeSelf;
			go.components.Clear();
			foreach(Component c in source.components) {
				// MemberwiseClone leaves every non-Object reference, a list for example, shared
				// with the original, and Remap gives only Object[] arrays their own copy; Unity's
				// Instantiate gives the copy its own copies of serialized lists.
				Component copy = (Component) c.Clone();
				copy.Cloned();
				go.Attach(copy);
				map[c] = copy;
			}
			map[source] = go;
			foreach(Transform child in source.transform.children)
				Copy(child.gameObject, map).transform.parent = go.transform;
			return go;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal bool awoken, started;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
		public bool CompareTag(string tag) { return gameObject.tag == tag; }

		/// <summary>Gives a copy made by Instantiate its own state where a field would be shared.</summary>
		internal virtual void Cloned()
		{
			awoken = started = false;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal string name;
		internal float waitUntil;
		internal bool stopped;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal List<Coroutine> coroutines = new List<Coroutine>();

		internal override void Cloned()
		{
			base.Cloned();
			coroutines = new List<Coroutine>();
		}

		/// <summary>Runs the routine to its first yield now; the loop goes on with it after each Update.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartCoroutine(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Host.Find(GetType(), methodName, 0);
			return StartCoroutine((IEnumerator) m.Invoke(this, null), methodName);
		}

		Coroutine StartCoroutine(IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { routine = routine, name = name };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal void Advance(Coroutine c)
		{
			if(!c.routine.MoveNext()) {
				c.stopped = true;
				coroutines.Remove(c);
			}
			else if(c.routine.Current is WaitForSeconds)
				c.waitUntil = Time.time + ((WaitForSeconds) c.routine.Current).seconds;
		}

		public void StopCoroutine(string methodName)
		{
			foreach(Coroutine c in coroutines)
				if(c.name == methodName)
					c.stopped = true;
			coroutines.RemoveAll(c => c.stopped);
		}

		public void StopAllCoroutines()
		{
			foreach(Coroutine c in coroutines)
				c.stopped = true;
			coroutines.Clear();
		}

		public static void print(object message) { Debug.Log(message); }
	}

	/// <summary>Position and rotation are world values; the parent keeps the hierarchy only.</summary>
	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent
		{
			get { return parentTransform; }
			set {
				if(!ReferenceEquals(parentTransform, null))
					parentTransform.children.Remove(this);
				parentTransform = value;
				if(!ReferenceEquals(value, null))
					value.children.Add(this);
			}
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public void Rotate(Vector3 eulers) { rotation = rotation * Quaternion.Euler(eulers); }
		public void Translate(Vector3 translation) { position += rotation * translation; }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up); }

		/// <summary>
		/// Matches a direct child's name only; Unity also accepts a path such as a/b that reaches
		/// grandchildren.
		/// </summary>
		public Transform Find(string n)
		{
			foreach(Transform child in children)
				if(child.name == n)
					return child;
			return null;
		}

		internal override void Cloned()
		{
			base.Cloned();
			children = new List<Transform>();
			parentTransform = null;
		}

		internal void Take(Transform old)
		{
			position = old.position;
			rotation = old.rotation;
			localScale = old.localScale;
			parent = old.parent;
			old.parent = null;
			children = old.children;
			foreach(Transform child in children)
				child.parentTransform = this;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}
}
