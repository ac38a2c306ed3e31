// Stand-in for Unity 4's object model: Object, Component, Behaviour, MonoBehaviour and GameObject.
// Objects keep their state for real; the frame loop that drives them is in Host.cs.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string objectName = string.Empty;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object o) { return o is Object other ? this == other : (o == null && IsNull(this)); }

		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object Instantiate(Object original)
		{
			Transform t = original is GameObject g ? g.transform : ((Component)original).transform;
			return Instantiate(original, t.position, t.rotation);
		}

		/// <summary>
		/// Copies the whole object tree, with every component and the references inside it pointed at
		/// the copies; the copy is named "X(Clone)", placed at the root of the scene and woken there.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original is GameObject g ? g : ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = Clone(source, null, map);
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.transform.localScale = source.transform.localScale;
			Host.Wake(copy);
			return map[original];
		}

		static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name, parent == null);
			map[source] = copy;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.active = source.active;
			copy.transform.SetLocal(source.transform);
			if (parent != null) copy.transform.Attach(parent);
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				map[c] = copy.Add((Component)Activator.CreateInstance(c.GetType()), false);
			}
			foreach (Transform child in source.transform.children)
				Clone(child.gameObject, copy.transform, map);
			return copy;
		}

		/// <summary>
		/// Stand-in components copy every field; the scripts' own copy what Unity serializes: public and
		/// [SerializeField] fields.
		/// </summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type type = from.GetType(); type != typeof(Component) && type != null; type = type.BaseType)
			{
				bool standIn = type.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!standIn && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (f.GetCustomAttribute<NonSerializedAttribute>() != null) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
			to.Copied(from);
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o && map.TryGetValue(o, out Object copy)) return copy;
			if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
			{
				Array result = (Array)array.Clone();
				for (int i = 0; i < result.Length; i++) result.SetValue(Remap(result.GetValue(i), map), i);
				return result;
			}
			return value;
		}

		/// <summary>
		/// Takes effect at the end of the frame, as in Unity.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj) Host.destroyQueue.Add(obj);
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }

		internal virtual void Copied(Component from) { }
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (!(this is MonoBehaviour m) || !Host.IsLive(owner) || !m.awoken) return;
				if (value) Host.Wake(m);
				else Host.Call(m, "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		/// <summary>
		/// Calls the method by name after the delay, in scaled time.
		/// </summary>
		public void Invoke(string methodName, float time)
		{
			Host.invokes.Add(new Host.Pending { target = this, method = methodName, at = Time.time + time });
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool active = true;
		[NonSerialized] internal bool inScene;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool root)
		{
			this.name = name;
			Add(new Transform(), false);
			inScene = Host.building || Host.running;
			if (root && inScene) Host.roots.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		internal Component Add(Component c, bool wake)
		{
			c.owner = this;
			components.Add(c);
			if (wake && c is MonoBehaviour m && Host.IsLive(this)) Host.Wake(m);
			return c;
		}

		public T AddComponent<T>() where T : Component, new() { return (T)Add(new T(), !Host.building); }

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T t && !c.destroyed) return t;
			return null;
		}

		/// <summary>
		/// Finds an active object of the scene by name, the roots first and then level by level, or by
		/// a path of names from a root.
		/// </summary>
		public static GameObject Find(string name)
		{
			var level = new List<Transform>();
			foreach (GameObject root in Host.roots) level.Add(root.transform);
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				Transform root = level.Find(t => t.name == parts[0]);
				Transform found = root == null ? null : root.FindChild(parts[1]);
				return found != null && found.gameObject.activeInHierarchy ? found.gameObject : null;
			}
			while (level.Count > 0)
			{
				var next = new List<Transform>();
				foreach (Transform t in level)
				{
					if (!t.gameObject.active) continue;
					if (t.name == name) return t.gameObject;
					next.AddRange(t.children);
				}
				level = next;
			}
			return null;
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			var before = new List<MonoBehaviour>();
			Host.Behaviours(this, before);
			var was = before.ConvertAll(m => Host.IsLive(m.owner));
			active = value;
			for (int i = 0; i < before.Count; i++)
			{
				MonoBehaviour m = before[i];
				bool now = Host.IsLive(m.owner);
				if (now == was[i] || !m.enabled) continue;
				if (now) Host.Wake(m);
				else if (m.awoken) Host.Call(m, "OnDisable");
			}
		}

		/// <summary>
		/// Calls the method on every script of this object, private ones too.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour m && !m.destroyed) Host.Call(m, methodName, value);
		}
	}
}
