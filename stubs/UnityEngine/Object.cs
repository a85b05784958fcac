// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object o) { Destroy(o, 0f); }
		public static void Destroy(Object o, float delay)
		{
			if ((object)o != null) PlayerLoop.destroyQueue.Add(new KeyValuePair<Object, float>(o, Time.time + delay));
		}
		public static void DestroyImmediate(Object o) { if ((object)o != null) o.DestroyNow(); }
		internal virtual void DestroyNow() { destroyed = true; }
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o is Component ? ((Component)o).gameObject : o as GameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Clone(original);
			GameObject go = copy is Component ? ((Component)copy).gameObject : copy as GameObject;
			if (go != null) { go.transform.position = position; go.transform.rotation = rotation; }
			return copy;
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original); }

		// Deep copy of a GameObject tree: every component's field values are copied, and references into the copied tree point at the copies.
		static Object Clone(Object original)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (source == null) { Object c = (Object)original.MemberwiseClone(); c.destroyed = false; return c; }
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(source, null, map);
			copy.transform.position = source.transform.position;
			copy.transform.rotation = source.transform.rotation;
			foreach (KeyValuePair<object, object> pair in map)
			{
				if (pair.Value is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
				MonoBehaviour mb = pair.Value as MonoBehaviour;
				if (mb != null) { mb.awoken = mb.started = false; mb.coroutines = new List<Coroutine>(); }
			}
			copy.name = source.name + "(Clone)";
			copy.Awaken();
			return original is Component ? (Object)map[original] : copy;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name, false);
			map[source] = copy;
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy.activeSelf = source.activeSelf;
			foreach (Component c in source.components)
			{
				// Components here are created without running any constructor or field
				// initializer, so every field value comes from CopyFields. Unity's Instantiate
				// instead constructs each new script, so its field initializers do run.
				Component cc = c is Transform ? copy.transform : (Component)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(c.GetType());
				map[c] = cc;
				if (!(c is Transform)) { cc.gameObject = copy; copy.components.Add(cc); }
			}
			Transform t = copy.transform;
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			if (parent != null) t.SetParentRaw(parent);
			foreach (Transform child in source.transform.children.ToArray()) CopyTree(child.gameObject, t, map);
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			if (from is Transform) return;
			for (Type type = from.GetType(); type != typeof(Component) && type != null; type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Every instance field is copied, including private and non-serialized ones. A
					// List is rebuilt item by item, delegates become null, and Dictionary, Queue,
					// HashSet and Stack fields become new empty ones. Unity copies only serialized
					// fields and leaves the others at their initializer values.
					f.SetValue(to, MapValue(f.GetValue(from), map));
				}
			}
		}

		static object MapValue(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			object mapped;
			if (map.TryGetValue(value, out mapped)) return mapped;
			if (value is Delegate) return null;
			Type type = value.GetType();
			if (type.IsArray)
			{
				Array a = (Array)((Array)value).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(MapValue(a.GetValue(i), map), i);
				return a;
			}
			// collections Unity does not serialize: a copy starts with its own, empty, as its field initializer makes it
			if (type.IsGenericType && Array.IndexOf(new Type[] { typeof(Dictionary<,>), typeof(Queue<>), typeof(HashSet<>), typeof(Stack<>) }, type.GetGenericTypeDefinition()) >= 0)
			{
				return Activator.CreateInstance(type);
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) list.Add(MapValue(item, map));
				return list;
			}
			return value;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in GameObject.all.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		internal bool activeSelf = true;
		public int layer;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool awake)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			all.Add(this);
		}
		public GameObject(string name, params Type[] types) : this(name)
		{
			foreach (Type t in types) AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy
		{
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		// The old API: sets this object only.
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy) ActiveChanged(!was);
		}
		public void SetActiveRecursively(bool value)
		{
			bool was = activeInHierarchy;
			SetTree(this, value);
			if (was != activeInHierarchy) ActiveChanged(!was);
			else if (value) ActiveChanged(true);
		}
		static void SetTree(GameObject go, bool value)
		{
			go.activeSelf = value;
			foreach (Transform child in go.transform.children) SetTree(child.gameObject, value);
		}
		void ActiveChanged(bool nowActive)
		{
			foreach (Transform t in transform.GetComponentsInChildren<Transform>(true))
			{
				GameObject go = t.gameObject;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || !mb.enabledSelf || !mb.awoken) continue;
					if (nowActive && go.activeInHierarchy) mb.Call("OnEnable");
					else if (!nowActive) mb.Call("OnDisable");
				}
			}
			// the ones waking now get Awake and OnEnable once, from Wake
			if (nowActive) Awaken();
		}
		internal void Awaken()
		{
			if (!activeInHierarchy) return;
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) mb.Wake();
			}
			foreach (Transform child in transform.children.ToArray()) child.gameObject.Awaken();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type need in new Type[] { rc.m_Type0, rc.m_Type1 })
				{
					if (need != null && GetComponent(need) == null) AddComponent(need);
				}
			}
			Component c = (Component)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			c.gameObject = this;
			components.Add(c);
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (ctor != null) ctor.Invoke(c, null);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && activeInHierarchy) mb.Wake();
			return c;
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public T[] GetComponents<T>() where T : class
		{
			List<T> found = new List<T>();
			foreach (Component c in components) if (c is T && !c.destroyed) found.Add(c as T);
			return found.ToArray();
		}
		public T GetComponentInChildren<T>() where T : class { return transform.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return transform.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return transform.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour && ((MonoBehaviour)c).CallWith(method, value)) received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new char[] { '/' }, 2);
				GameObject root = Find(parts[0]);
				Transform t = root == null ? null : root.transform.Find(parts[1]);
				return t == null ? null : t.gameObject;
			}
			foreach (GameObject go in all) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject FindWithTag(string tag)
		{
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined gives an empty array in this stub, unlike Unity, which
			// throws for an undefined tag.
			return all.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		internal override void DestroyNow()
		{
			if (destroyed) return;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyNow();
			foreach (Component c in components.ToArray()) if (!(c is Transform)) c.DestroyNow();
			if (transform.parent != null) transform.parent.children.Remove(transform);
			destroyed = transform.destroyed = true;
			all.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Camera camera { get { return gameObject.camera; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : class { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string method) { gameObject.SendMessage(method); }
		public void SendMessage(string method, object value) { gameObject.SendMessage(method, value); }
		internal override void DestroyNow()
		{
			if (destroyed) return;
			// Destroying a Transform here destroys its whole GameObject, unlike Unity, which
			// refuses to destroy a Transform component and logs an error.
			if (this is Transform) { gameObject.DestroyNow(); return; }
			MonoBehaviour mb = this as MonoBehaviour;
			if (mb != null && mb.awoken)
			{
				if (mb.enabledSelf && gameObject.activeInHierarchy) mb.Call("OnDisable");
				mb.Call("OnDestroy");
			}
			destroyed = true;
			gameObject.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledSelf = true;
		public bool enabled
		{
			get { return enabledSelf; }
			set
			{
				if (enabledSelf == value) return;
				enabledSelf = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && mb.awoken && gameObject.activeInHierarchy) mb.Call(value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal MonoBehaviour owner;
		internal string methodName;
		internal float waitUntil;
		internal bool endOfFrame, done;
		internal int lastFrame;
		internal object waitFor;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal List<Coroutine> coroutines = new List<Coroutine>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal static MethodInfo Find(Type type, string method)
		{
			string key = type.FullName + ":" + method;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
				{
					foreach (MethodInfo c in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (c.Name == method && c.GetParameters().Length <= 1) { m = c; break; }
					}
				}
				methods[key] = m;
			}
			return m;
		}
		internal void Call(string method) { CallWith(method, null); }
		internal bool CallWith(string method, object value)
		{
			MethodInfo m = Find(GetType(), method);
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			object result;
			try { result = m.Invoke(this, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return true; }
			if (result is IEnumerator) StartCoroutine((IEnumerator)result);
			return true;
		}
		internal void Wake()
		{
			if (awoken) return;
			awoken = true;
			PlayerLoop.behaviours.Add(this);
			Call("Awake");
			if (enabledSelf && gameObject.activeInHierarchy && !destroyed) Call("OnEnable");
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }
		Coroutine Begin(IEnumerator routine, string method)
		{
			Coroutine c = new Coroutine();
			c.owner = this;
			c.methodName = method;
			c.stack.Push(routine);
			coroutines.Add(c);
			PlayerLoop.Step(c);
			return c;
		}
		public Coroutine StartCoroutine(string method) { return StartCoroutine(method, null); }
		public Coroutine StartCoroutine(string method, object value)
		{
			MethodInfo m = Find(GetType(), method);
			if (m == null) { Debug.LogError("Coroutine '" + method + "' couldn't be started!"); return null; }
			return Begin((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value }), method);
		}
		public void StopCoroutine(string method)
		{
			foreach (Coroutine c in coroutines) if (c.methodName == method) c.done = true;
			coroutines.RemoveAll(c => c.done);
		}
		public void StopCoroutine(Coroutine routine)
		{
			if (routine == null) return;
			routine.done = true;
			coroutines.Remove(routine);
		}
		public void StopAllCoroutines()
		{
			foreach (Coroutine c in coroutines) c.done = true;
			coroutines.Clear();
		}
		/// <summary>
		/// Invoke runs as a coroutine in this stub, so StopAllCoroutines cancels a pending call. In
		/// Unity, only CancelInvoke stops a pending Invoke.
		/// </summary>
		public void Invoke(string method, float time) { StartCoroutine(Delayed(method, time)); }
		IEnumerator Delayed(string method, float time)
		{
			yield return new WaitForSeconds(time);
			Call(method);
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}
