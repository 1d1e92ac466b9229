// Stand-in for the Unity engine: MonoBehaviour with its messages, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waiting;
		internal float wait_until;
		internal bool done;
		internal bool end_of_frame;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal List<Coroutine> coroutines = new List<Coroutine>();
		internal List<Engine.Invocation> invocations = new List<Engine.Invocation>();
		public bool useGUILayout = true;

		static Dictionary<(Type, string), MethodInfo[]> method_cache = new Dictionary<(Type, string), MethodInfo[]>();

		internal void ResetEngineState()
		{
			awoken = false;
			started = false;
			coroutines = new List<Coroutine>();
			invocations = new List<Engine.Invocation>();
		}

		internal static MethodInfo[] FindMethods(Type type, string name)
		{
			if (method_cache.TryGetValue((type, name), out MethodInfo[] found))
				return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && !list.Exists(o => o.GetBaseDefinition() == m.GetBaseDefinition()))
						list.Add(m);
			found = list.ToArray();
			method_cache[(type, name)] = found;
			return found;
		}

		internal bool HasMessage(string name)
		{
			return FindMethods(GetType(), name).Length > 0;
		}

		// Calls the message by name, as the engine or SendMessage does; true when a receiver was found.
		internal bool ReceiveMessage(string name, object arg)
		{
			MethodInfo[] methods = FindMethods(GetType(), name);
			if (methods.Length == 0)
				return false;
			MethodInfo m = Array.Find(methods, x => x.GetParameters().Length == (arg == null ? 0 : 1)) ?? methods[0];
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try
			{
				object result = m.Invoke(this, args);
				if (result is IEnumerator routine && this)
					StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return true;
		}

		internal void AwakeFromEngine()
		{
			if (awoken)
				return;
			awoken = true;
			ReceiveMessage("Awake", null);
			if (enabled && gameObject.activeInHierarchy)
				ReceiveMessage("OnEnable", null);
		}

		internal void EnableFromEngine()
		{
			if (!awoken)
				AwakeFromEngine();
			else
				ReceiveMessage("OnEnable", null);
		}

		internal void DisableFromEngine()
		{
			if (awoken)
				ReceiveMessage("OnDisable", null);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// The routine is started and run to its first yield even when the GameObject is
			// inactive. Unity instead logs an error and returns null in that case.
			Coroutine c = new Coroutine();
			c.owner = this;
			c.stack.Push(routine);
			coroutines.Add(c);
			Engine.StepCoroutine(c);
			return c;
		}

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			MethodInfo[] methods = FindMethods(GetType(), methodName);
			if (methods.Length == 0)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = methods[0].GetParameters().Length == 0 ? null : new object[] { value };
			return StartCoroutine((IEnumerator)methods[0].Invoke(this, args));
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in coroutines)
				if (c.stack.Count > 0 && c.stack.ToArray()[c.stack.Count - 1] == routine)
					c.done = true;
		}

		public void Invoke(string methodName, float time)
		{
			invocations.Add(new Engine.Invocation { method_name = methodName, time = Time.time + time });
		}
	}
}
