// Stand-in for Unity 4's object model (UnityEngine is not available here): Object with Unity's
// null semantics, Instantiate, Destroy and Find*, GameObject, Component, Transform, Behaviour and
// MonoBehaviour. UnityHost plays the engine's loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name = "";
		public virtual string name { get { return _name; } set { _name = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static Object Instantiate(Object original) { return Clone.Copy(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone.Copy(original, position, rotation); }
		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { if (obj) { UnityHost.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); } }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? ((Component)target).gameObject;
			g.keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			// Only components are searched, so asking for GameObject finds nothing here, unlike
			// Unity, which returns the active GameObjects.
			return UnityHost.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).Where(type.IsInstanceOfType).ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool self = true;
		internal bool keep;
		readonly Transform _transform;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			Attach(_transform);
			UnityHost.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return _transform; } }
		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && !destroyed && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		internal void Attach(Component c)
		{
			c.go = this;
			comps.Add(c);
			UnityHost.components.Add(c);
		}

		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach (Transform child in _transform.children.ToArray()) {
				foreach (GameObject g in child.gameObject.Tree()) { yield return g; }
			}
		}

		/// <summary>SetActive sends OnDisable/OnEnable, and Awake on the first activation.</summary>
		public void SetActive(bool value)
		{
			if (self == value) { return; }
			if (!value) {
				var live = Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.comps).ToList();
				self = false;
				foreach (Component c in live) { UnityHost.Disabled(c); }
			}
			else {
				self = true;
				if (activeInHierarchy) { UnityHost.Activate(this); }
			}
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return comps.FirstOrDefault(type.IsInstanceOfType); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>Adds what [RequireComponent] names first, and gives null serialized collections an empty value.</summary>
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				foreach (Type t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 }) {
					if (t != null && GetComponent(t) == null) { AddComponent(t); }
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			foreach (FieldInfo f in Clone.Fields(type)) {
				if (f.GetValue(c) == null && !typeof(Object).IsAssignableFrom(f.FieldType) && f.FieldType != typeof(string)) {
					f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
				}
			}
			if (!UnityHost.building && activeInHierarchy) { UnityHost.Awake(c); }
			return c;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in comps.ToArray()) { UnityHost.Send(c, methodName, value); }
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that no object carries gives null here, and any string is accepted as a tag,
			// while Unity throws when the tag is not defined in its tag list.
			return UnityHost.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started, en = true;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }

		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type, false).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			return go.Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.comps).Where(type.IsInstanceOfType).ToArray();
		}

		/// <summary>Looks at this object first, then up the parents.</summary>
		public T GetComponentInParent<T>() where T : Component
		{
			// Inactive objects on the way up are searched too here, unlike Unity, which returns
			// only components on active GameObjects.
			for (Transform t = transform; t != null; t = t.parent) {
				T found = t.GetComponent<T>();
				if (found != null) { return found; }
			}
			return null;
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
	}

	public class Behaviour : Component
	{
		/// <summary>Switching a live behaviour sends OnEnable or OnDisable.</summary>
		public bool enabled
		{
			get { return en; }
			set {
				if (en == value) { return; }
				bool live = awoken && go.activeInHierarchy;
				if (!value && live) { UnityHost.Disabled(this); }
				en = value;
				if (value && live) { UnityHost.Send(this, "OnEnable", null); }
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return UnityHost.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)UnityHost.FindMessage(GetType(), methodName).Invoke(this, null));
		}
		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable
	{
		Vector3 _localPosition;
		Quaternion _localRotation = Quaternion.identity;
		Vector3 _localScale = Vector3.one;
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		public Vector3 lossyScale { get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		/// <summary>Setting the parent keeps the world position and rotation.</summary>
		public Transform parent
		{
			get { return _parent; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				// Only position and rotation are restored, so under a scaled parent the child's
				// world scale changes here, while Unity also adjusts localScale to keep the world
				// scale.
				SetParent(value);
				position = p;
				rotation = r;
			}
		}
		internal void SetParent(Transform value)
		{
			if (_parent != null) { _parent.children.Remove(this); }
			_parent = value;
			if (value != null) { value.children.Add(this); }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = _localPosition + _localRotation * Vector3.Scale(_localScale, p);
			return _parent == null ? q : _parent.TransformPoint(q);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = Quaternion.Inverse(_localRotation) * ((_parent == null ? p : _parent.InverseTransformPoint(p)) - _localPosition);
			return new Vector3(q.x / _localScale.x, q.y / _localScale.y, q.z / _localScale.z);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
	}

	public sealed class ExecuteInEditMode : Attribute { }

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;
		internal int steppedFrame;
		internal bool endOfFrame;
	}

	/// <summary>Instantiate as Unity does it: new components with their public serialized fields copied
	/// and references into the copied tree pointed at the copies.</summary>
	static class Clone
	{
		internal static Object Copy(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, null, map);
			foreach (var pair in map.ToList()) {
				if (pair.Key is Component && !(pair.Key is Transform)) {
					((Component)pair.Value).en = ((Component)pair.Key).en;
					foreach (FieldInfo f in Fields(pair.Key.GetType())) {
						f.SetValue(pair.Value, Value(f.GetValue(pair.Key), map));
					}
				}
			}
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = position ?? source.transform.position;
			copy.transform.localRotation = rotation ?? source.transform.rotation;
			if (copy.activeSelf) { UnityHost.Activate(copy); }
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { self = source.self, tag = source.tag };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.SetParent(parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.comps.Where(c => !(c is Transform))) {
				Component d = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(d);
				map[c] = d;
			}
			foreach (Transform child in source.transform.children) { CopyTree(child.gameObject, copy.transform, map); }
			return copy;
		}

		/// <summary>The fields Unity serializes: public, writable, of a serializable type.</summary>
		internal static IEnumerable<FieldInfo> Fields(Type type)
		{
			// Only public fields count here, while Unity also serializes and copies private fields
			// marked [SerializeField], which Instantiate and AddComponent here leave at their
			// constructor values.
			return type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => !f.IsInitOnly && Serialized(f.FieldType));
		}

		static bool Serialized(Type t)
		{
			if (t.IsArray) { return Serialized(t.GetElementType()); }
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) { return Serialized(t.GetGenericArguments()[0]); }
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsValueType && t.Namespace == "UnityEngine") || (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace == null);
		}

		static object Value(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if (!ReferenceEquals(o, null)) { return map.TryGetValue(o, out Object m) ? m : o; }
			if (v is Array a) {
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { copy.SetValue(Value(a.GetValue(i), map), i); }
				return copy;
			}
			if (v is IList list) {
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object item in list) { copy.Add(Value(item, map)); }
				return copy;
			}
			if (v != null && v.GetType().IsClass && !(v is string)) {
				object copy = Activator.CreateInstance(v.GetType());
				foreach (FieldInfo f in Fields(v.GetType())) { f.SetValue(copy, Value(f.GetValue(v), map)); }
				return copy;
			}
			return v;
		}
	}
}
