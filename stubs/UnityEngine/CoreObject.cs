// Stand-in for the Unity engine: Object, Component, Behaviour and GameObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's Object, Component, Behaviour and GameObject over a global list of live
	/// objects. Destroyed objects compare equal to null, and the engine receives lifecycle calls
	/// when objects or behaviours change activity.
	/// </summary>
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public enum Space { World = 0, Self = 1 }

	public class Object
	{
		static int next_id;
		int instance_id = ++next_id;
		string object_name = "";
		internal bool destroyed;

		public virtual string name
		{
			get { return object_name; }
			set { object_name = value; }
		}

		public int GetInstanceID()
		{
			return instance_id;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool a_null = !a, b_null = !b;
			if (a_null || b_null)
				return a_null && b_null;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			if (other is Object o)
				return this == o;
			return other == null && !this;
		}

		public override int GetHashCode()
		{
			return instance_id;
		}

		internal Object ShallowCopy()
		{
			Object copy = (Object)MemberwiseClone();
			copy.instance_id = ++next_id;
			copy.destroyed = false;
			return copy;
		}

		// Instantiate: copies the object tree with its components' fields.
		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, null, null, null, false);
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			return Cloner.Clone(original, parent, null, null, false);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, null, position, rotation, true);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			return Cloner.Clone(original, parent, position, rotation, true);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, parent);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation, parent);
		}

		// Destroy takes effect at the end of the frame (or after t seconds of game time).
		public static void Destroy(Object obj, float t = 0.0f)
		{
			if (obj)
				Engine.ScheduleDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go)
				go.transform.root.gameObject.dont_destroy = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.objects)
			{
				if (go.destroyed)
					continue;
				int before = found.Count;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c))
						found.Add(c);
				if (found.Count > before && !go.activeInHierarchy)
					found.RemoveRange(before, found.Count - before);
			}
			return found.ToArray();
		}
	}

	public class ScriptableObject : Object
	{
	}

	public class Component : Object
	{
		internal GameObject game_object;

		public GameObject gameObject
		{
			get { return game_object; }
		}

		public Transform transform
		{
			get { return game_object.transform; }
		}

		public override string name
		{
			get { return game_object != null ? game_object.name : base.name; }
			set { if (game_object != null) game_object.name = value; else base.name = value; }
		}

		public string tag
		{
			get { return game_object.tag; }
			set { game_object.tag = value; }
		}

		public T GetComponent<T>() { return game_object.GetComponent<T>(); }
		public Component GetComponent(Type type) { return game_object.GetComponent(type); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return game_object.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return game_object.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { game_object.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		bool is_enabled = true;

		public bool enabled
		{
			get { return is_enabled; }
			set
			{
				if (is_enabled == value)
					return;
				is_enabled = value;
				if (this is MonoBehaviour mb && game_object != null && game_object.activeInHierarchy)
				{
					if (value)
						mb.EnableFromEngine();
					else
						mb.DisableFromEngine();
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return is_enabled && game_object != null && game_object.activeInHierarchy; }
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool dont_destroy;
		internal bool active_self = true;
		Transform own_transform;
		public int layer;
		string own_tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			own_transform = new Transform();
			Attach(own_transform);
			Engine.objects.Add(this);
			foreach (Type t in components)
				AddComponent(t);
		}

		public Transform transform
		{
			get { return own_transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag
		{
			get { return own_tag; }
			// Any string is accepted as a tag here, while Unity throws for a tag that is not
			// defined in the project.
			set { own_tag = value; }
		}

		public bool CompareTag(string t)
		{
			// An undefined tag simply gives false here, unlike Unity, which reports an error.
			return own_tag == t;
		}

		public bool activeSelf
		{
			get { return active_self; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (!active_self || destroyed)
					return false;
				Transform p = own_transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (active_self == value)
				return;
			bool was = activeInHierarchy;
			if (was)
				Engine.DeactivateTree(this);
			active_self = value;
			if (!was && activeInHierarchy)
				Engine.ActivateTree(this);
		}

		internal void Attach(Component c)
		{
			c.game_object = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			// Only the first type named by each RequireComponent is added here; Unity also honours
			// the second and third types the attribute can name.
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(required.m_Type0) == null)
					AddComponent(required.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour mb && activeInHierarchy && !Engine.building)
				mb.AwakeFromEngine();
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t && c)
					return t;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && c)
					return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			return components.Where(c => c).OfType<T>().ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			CollectInChildren(this, includeInactive, found);
			return found.ToArray();
		}

		static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy)
				return;
			found.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.own_transform.children.ToArray())
				CollectInChildren(child.gameObject, includeInactive, found);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && c)
					received |= mb.ReceiveMessage(methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (!go || !go.activeInHierarchy || go.name != parts[parts.Length - 1])
					continue;
				Transform t = go.own_transform;
				bool match = true;
				for (int i = parts.Length - 2; i >= 0 && match; i--)
				{
					t = t.parent;
					match = t != null && t.name == parts[i];
				}
				if (match && (!name.StartsWith("/") || t.parent == null))
					return go;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// An undefined tag gives an empty array here, unlike Unity, which throws.
			return Engine.objects.Where(go => go && go.activeInHierarchy && go.own_tag == tag).ToArray();
		}
	}

	// Copies an object tree for Instantiate, remapping references that point inside the copied tree.
	static class Cloner
	{
		public static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool world)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
				return original.ShallowCopy();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool was_building = Engine.building;
			Engine.building = true;
			GameObject copy;
			try
			{
				copy = CopyTree(source, map);
				copy.name = source.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map.ToArray())
					if (pair.Value is Component c && !(c is Transform))
						Remap(c, map);
				Transform t = copy.transform;
				if (parent != null)
					t.SetParent(parent, world);
				if (position.HasValue)
				{
					t.position = position.Value;
					t.rotation = rotation.Value;
				}
			}
			finally
			{
				Engine.building = was_building;
			}
			if (!was_building && copy.activeInHierarchy)
				Engine.ActivateTree(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy.active_self = source.active_self;
			map[source] = copy;
			Transform st = source.transform, ct = copy.transform;
			map[st] = ct;
			ct.localPosition = st.localPosition;
			ct.localRotation = st.localRotation;
			ct.localScale = st.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || !c)
					continue;
				// Every field, including private ones not marked for serialization, is copied to
				// the clone, and only Object references, arrays and List<T> fields are then
				// remapped or duplicated. Unity copies only serialized fields, so other fields on
				// a Unity clone start from their initializers, and nested serializable objects are
				// deep-copied rather than shared.
				Component cc = (Component)c.ShallowCopy();
				if (cc is MonoBehaviour mb)
					mb.ResetEngineState();
				copy.Attach(cc);
				map[c] = cc;
			}
			foreach (Transform child in st.children.ToArray())
				CopyTree(child.gameObject, map).transform.SetParent(ct, false);
			return copy;
		}

		static void Remap(object target, Dictionary<Object, Object> map)
		{
			for (Type type = target.GetType(); type != null && type != typeof(Component) && type != typeof(Object); type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(target);
					if (value is Object o)
					{
						if (map.TryGetValue(o, out Object mapped))
							f.SetValue(target, mapped);
					}
					else if (value is Array array && f.FieldType.IsArray)
					{
						Array copy = (Array)array.Clone();
						if (array.Rank == 1)
							for (int i = 0; i < copy.Length; i++)
								if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object me))
									copy.SetValue(me, i);
						f.SetValue(target, copy);
					}
					else if (value is IList list && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
					{
						IList copy = (IList)Activator.CreateInstance(f.FieldType);
						foreach (object e in list)
							copy.Add(e is Object eo && map.TryGetValue(eo, out Object me) ? me : e);
						f.SetValue(target, copy);
					}
				}
			}
		}
	}
}
