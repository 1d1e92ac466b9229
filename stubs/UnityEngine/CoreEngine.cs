// Stand-in for the Unity engine: the frame loop that the host drives, Time, and the scene manager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// All of these are writable fields that Engine.Frame and Engine.Reset set. In Unity, time,
		/// deltaTime, unscaledTime, unscaledDeltaTime, realtimeSinceStartup and frameCount are
		/// read-only.
		/// </summary>
		public static float time;
		public static float deltaTime;
		public static float unscaledTime;
		public static float unscaledDeltaTime;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1.0f;
		public static float maximumDeltaTime = 0.3333333f;
		/// <summary>
		/// This advances only by the dt passed to Engine.Frame, unlike Unity, where it follows real
		/// elapsed time.
		/// </summary>
		public static float realtimeSinceStartup;
		public static int frameCount;
	}

	// The host's side of the engine: scenes, the frame loop and the scene-content helper.
	public static class Engine
	{
		internal class Invocation
		{
			public string method_name;
			public float time;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static bool building;
		static List<(Object obj, float time)> to_destroy = new List<(Object, float)>();
		static List<(string name, Action build)> scenes = new List<(string, Action)>();
		static int active_scene = -1;
		static (int index, AsyncOperation op)? pending_load;
		static float fixed_accumulator;
		static List<(string obj, string method, string message, int frame)> native_messages = new List<(string, string, string, int)>();

		public static void AddScene(string name, Action build)
		{
			scenes.Add((name, build));
		}

		// Forgets every object and scene, and restarts time: a fresh engine for the next host or test.
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				foreach (Component c in go.components)
					c.destroyed = true;
				go.destroyed = true;
			}
			objects.Clear();
			to_destroy.Clear();
			scenes.Clear();
			SceneManager.ClearSceneLoaded();
			active_scene = -1;
			pending_load = null;
			native_messages.Clear();
			AndroidJavaClass.NextChargePaid = AndroidJavaClass.NextVideoWatched = false;
			building = false;
			fixed_accumulator = 0.0f;
			Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = 0.0f;
			Time.realtimeSinceStartup = 0.0f;
			Time.timeScale = 1.0f;
			Time.frameCount = 0;
		}

		internal static Scene ActiveScene
		{
			get { return active_scene < 0 ? new Scene("", -1) : new Scene(scenes[active_scene].name, active_scene); }
		}

		internal static int SceneIndex(string name)
		{
			int index = scenes.FindIndex(s => s.name == name);
			if (index < 0)
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
			return index;
		}

		internal static void RequestLoad(int index, AsyncOperation op)
		{
			if (index < 0 || index >= scenes.Count)
			{
				Debug.LogError("Scene with build index " + index + " couldn't be loaded");
				return;
			}
			pending_load = (index, op);
		}

		// Loads a scene at once: what DontDestroyOnLoad did not keep is destroyed, the new scene is built,
		// its objects wake, and sceneLoaded is raised.
		public static void LoadNow(int index)
		{
			foreach (GameObject go in objects.ToArray())
				if (go && go.transform.parent == null && !go.transform.root.gameObject.dont_destroy)
					DestroyNow(go);
			active_scene = index;
			Build(scenes[index].build);
			SceneManager.RaiseSceneLoaded(ActiveScene);
		}

		public static void LoadNow(string name)
		{
			int index = SceneIndex(name);
			if (index >= 0)
				LoadNow(index);
		}

		// Runs code that creates objects as a saved scene would: nothing wakes until all of it stands.
		public static void Build(Action build)
		{
			int first = objects.Count;
			bool was = building;
			building = true;
			try
			{
				build();
			}
			finally
			{
				building = was;
			}
			if (was)
				return;
			foreach (GameObject go in objects.Skip(first).ToArray())
				if (go && go.activeInHierarchy)
					WakeObject(go);
		}

		// Makes a prefab: an object tree that stands outside the scenes, never wakes, and is copied by Instantiate.
		public static GameObject Prefab(Func<GameObject> make)
		{
			int first = objects.Count;
			bool was = building;
			building = true;
			try
			{
				GameObject prefab = make();
				objects.RemoveRange(first, objects.Count - first);
				return prefab;
			}
			finally
			{
				building = was;
			}
		}

		static void WakeObject(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && mb && !mb.awoken && go.activeInHierarchy)
					mb.AwakeFromEngine();
		}

		internal static void ActivateTree(GameObject go)
		{
			if (building || !go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && mb && go.activeInHierarchy)
				{
					if (!mb.awoken)
						mb.AwakeFromEngine();
					else if (mb.enabled)
						mb.ReceiveMessage("OnEnable", null);
				}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.active_self)
					ActivateTree(child.gameObject);
		}

		internal static void DeactivateTree(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.active_self)
					DeactivateTree(child.gameObject);
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && mb)
				{
					foreach (Coroutine co in mb.coroutines)
						co.done = true;
					if (mb.awoken && mb.enabled)
						mb.ReceiveMessage("OnDisable", null);
				}
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			to_destroy.Add((obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj)
				return;
			// A Transform passed here destroys its whole GameObject. Unity instead refuses to
			// destroy a Transform component and logs an error.
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray())
					DestroyNow(child.gameObject);
				bool active = go.activeInHierarchy;
				foreach (Component c in go.components.ToArray())
					DestroyComponent(c, active);
				go.destroyed = true;
				if (go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (obj is Transform t)
				DestroyNow(t.gameObject);
			else if (obj is Component c)
			{
				DestroyComponent(c, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
			}
			else
				obj.destroyed = true;
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c is MonoBehaviour mb && mb.awoken)
			{
				foreach (Coroutine co in mb.coroutines)
					co.done = true;
				if (active && mb.enabled)
					mb.ReceiveMessage("OnDisable", null);
				mb.ReceiveMessage("OnDestroy", null);
			}
			c.destroyed = true;
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (go && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour mb && mb && mb.awoken)
							list.Add(mb);
			return list;
		}

		// One frame: Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, end of frame, destroys, scene loads.
		public static void Frame(float dt = 1.0f / 60.0f)
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = dt;
			Time.unscaledTime += dt;
			Time.realtimeSinceStartup += dt;
			float scaled = Mathf.Min(dt, Time.maximumDeltaTime) * Time.timeScale;
			fixed_accumulator += scaled;
			// Fixed steps run before this frame's Start pass and skip scripts not yet started, so
			// a new script gets its first FixedUpdate a frame after its Start. Unity calls Start
			// before the first FixedUpdate. Time.time also keeps the previous frame's value during
			// these steps, while in Unity FixedUpdate sees Time.fixedTime.
			while (fixed_accumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0.0f)
			{
				fixed_accumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				foreach (MonoBehaviour mb in LiveBehaviours())
					if (mb && mb.started && mb.enabled && mb.gameObject.activeInHierarchy)
						mb.ReceiveMessage("FixedUpdate", null);
			}
			Time.deltaTime = scaled;
			Time.time += scaled;
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (mb && !mb.started && mb.enabled && mb.gameObject.activeInHierarchy)
				{
					mb.started = true;
					mb.ReceiveMessage("Start", null);
				}
			DeliverNativeMessages();
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (mb && mb.started && mb.enabled && mb.gameObject.activeInHierarchy)
					mb.ReceiveMessage("Update", null);
			foreach (MonoBehaviour mb in LiveBehaviours())
				RunInvocations(mb);
			foreach (MonoBehaviour mb in LiveBehaviours())
				foreach (Coroutine c in mb.coroutines.ToArray())
					if (!c.end_of_frame)
						StepCoroutine(c);
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (mb && mb.started && mb.enabled && mb.gameObject.activeInHierarchy)
					mb.ReceiveMessage("LateUpdate", null);
			// OnGUI is called once per frame here. Unity may call it several times a frame, once
			// for each GUI event.
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (mb && mb.started && mb.enabled && mb.gameObject.activeInHierarchy && mb.HasMessage("OnGUI"))
					mb.ReceiveMessage("OnGUI", null);
			Renderer.UpdateVisibility();
			foreach (MonoBehaviour mb in LiveBehaviours())
				foreach (Coroutine c in mb.coroutines.ToArray())
					if (c.end_of_frame)
					{
						c.end_of_frame = false;
						c.waiting = null;
						StepCoroutine(c);
					}
			foreach (var entry in to_destroy.ToArray())
				if (entry.time <= Time.time)
				{
					to_destroy.Remove(entry);
					DestroyNow(entry.obj);
				}
			foreach (MonoBehaviour mb in LiveBehaviours())
				mb.coroutines.RemoveAll(c => c.done);
			Input.EndFrame();
			if (pending_load.HasValue && (pending_load.Value.op == null || pending_load.Value.op.allowSceneActivation))
			{
				var load = pending_load.Value;
				pending_load = null;
				LoadNow(load.index);
				if (load.op != null)
					load.op.Finish();
			}
		}

		// A native plug-in's message to the object of that name, as UnitySendMessage: delivered on the next frame.
		public static void UnitySendMessage(string obj, string method, string message)
		{
			native_messages.Add((obj, method, message, Time.frameCount));
		}

		static void DeliverNativeMessages()
		{
			foreach (var m in native_messages.ToArray())
			{
				if (m.frame >= Time.frameCount)
					continue;
				native_messages.Remove(m);
				GameObject go = GameObject.Find(m.obj);
				if (go)
					go.SendMessage(m.method, m.message);
				else
					Debug.LogWarning("UnitySendMessage: object " + m.obj + " not found");
			}
		}

		public static void Run(int frames, float dt = 1.0f / 60.0f)
		{
			for (int i = 0; i < frames; i++)
				Frame(dt);
		}

		static void RunInvocations(MonoBehaviour mb)
		{
			foreach (Invocation inv in mb.invocations.ToArray())
			{
				if (!mb || inv.time > Time.time || !mb.invocations.Contains(inv))
					continue;
				mb.invocations.Remove(inv);
				mb.ReceiveMessage(inv.method_name, null);
			}
		}

		internal static void StepCoroutine(Coroutine c)
		{
			while (!c.done && c.owner)
			{
				if (!Ready(c))
					return;
				if (c.stack.Count == 0)
				{
					c.done = true;
					return;
				}
				IEnumerator top = c.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					c.done = true;
					return;
				}
				if (!more)
				{
					c.stack.Pop();
					continue;
				}
				object y = top.Current;
				c.waiting = y;
				if (y is WaitForSeconds w)
					c.wait_until = Time.time + w.seconds;
				else if (y is WaitForEndOfFrame)
					c.end_of_frame = true;
				else if (y is IEnumerator nested)
				{
					c.stack.Push(nested);
					c.waiting = null;
					continue;
				}
				return;
			}
		}

		static bool Ready(Coroutine c)
		{
			object y = c.waiting;
			if (y is WaitForSeconds)
				return Time.time >= c.wait_until;
			if (y is WaitForEndOfFrame)
				return !c.end_of_frame;
			if (y is Coroutine other)
				return other.done;
			if (y is AsyncOperation op)
				return op.isDone;
			return true;
		}

		// Gives each unassigned serialized reference of the component (public or [SerializeField], GameObject or
		// Component typed, and [Serializable] classes inside) a blank object of its type, as a saved scene would
		// have it assigned; assets such as clips and materials get blank ones too. A blank game script gets its
		// own GameObject and engine-typed references the same way, while its links to other game scripts (a
		// window's back window) stay unset. A saved scene never holds a null array, list or string: those become
		// empty. Arrays that the host sets stay as they are.
		public static void FillReferences(Component component)
		{
			FillObject(component, component.gameObject, 0);
		}

		static void FillObject(object target, GameObject owner, int depth)
		{
			for (Type type = target.GetType(); type != null && type.Assembly != typeof(Engine).Assembly && type != typeof(object); type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0)
						continue;
					object value = f.GetValue(target);
					Type ft = f.FieldType;
					if (ft == typeof(GameObject) && !(value as GameObject))
						f.SetValue(target, Blank(f.Name, owner, null, depth));
					else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && !(value as Component)
						&& (depth == 0 || ft.Assembly == typeof(Engine).Assembly))
						f.SetValue(target, Blank(f.Name, owner, ft, depth));
					else if (value == null && typeof(Object).IsAssignableFrom(ft) && !typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract
						&& (ft == typeof(Material) || ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null))
					{
						Object asset = ft == typeof(Material) ? new Material(Shader.Find("Standard")) : (Object)Activator.CreateInstance(ft, true);
						asset.name = f.Name;
						f.SetValue(target, asset);
					}
					else if (value == null && ft.IsArray)
						f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
					else if (value == null && ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
						f.SetValue(target, Activator.CreateInstance(ft));
					else if (value == null && ft == typeof(string))
						f.SetValue(target, "");
					else if (value == null && depth < 3 && ft.IsClass && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft)
						&& ft.GetCustomAttribute<SerializableAttribute>() != null && ft.GetConstructor(Type.EmptyTypes) != null
						&& !typeof(Delegate).IsAssignableFrom(ft))
					{
						object inner = Activator.CreateInstance(ft);
						FillObject(inner, owner, depth + 1);
						f.SetValue(target, inner);
					}
				}
			}
		}

		// A blank object for a reference, made a child of the owner; one holding a game script waits inactive,
		// as a hidden window or a template does in a saved scene, until the code shows it.
		static Object Blank(string name, GameObject owner, Type component, int depth)
		{
			bool was = building;
			building = true;
			try
			{
				GameObject go = new GameObject(name);
				go.transform.SetParent(owner.transform, false);
				if (component == null)
					return go;
				if (component == typeof(Transform))
					return go.transform;
				Component c = go.AddComponent(component);
				if (component.Assembly != typeof(Engine).Assembly)
				{
					go.active_self = false;
					if (depth < 3)
						FillObject(c, go, depth + 1);
				}
				return c;
			}
			finally
			{
				building = was;
			}
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone;
		public bool allowSceneActivation = true;

		internal void Finish()
		{
			isDone = true;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0 }

	public struct Scene
	{
		string scene_name;
		int build_index;

		internal Scene(string name, int index)
		{
			scene_name = name;
			build_index = index;
		}

		public string name { get { return scene_name; } }
		public int buildIndex { get { return build_index; } }
	}

	public static class SceneManager
	{
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		// A fresh start (Engine.Reset) has no handlers from the objects of the run before.
		internal static void ClearSceneLoaded()
		{
			sceneLoaded = null;
		}

		internal static void RaiseSceneLoaded(Scene scene)
		{
			if (sceneLoaded == null)
				return;
			foreach (Action<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
			{
				try
				{
					handler(scene, LoadSceneMode.Single);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		public static Scene GetActiveScene()
		{
			return Engine.ActiveScene;
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			Engine.RequestLoad(Engine.SceneIndex(sceneName), null);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			return LoadSceneAsync(Engine.SceneIndex(sceneName), mode);
		}

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.RequestLoad(sceneBuildIndex, op);
			return op;
		}
	}
}
