// Stand-in for Unity's UnityEngine.MonoBehaviour: scripts; messages found by name (any access), Invoke, coroutines, print.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		// Methods of that name with at most one parameter, on the script class and its bases, most derived first.
		static MethodInfo[] Methods(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo[] found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
			return methods[(type, name)] = list.ToArray();
		}

		static void Call(MonoBehaviour target, MethodInfo m, object[] args)
		{
			try { m.Invoke(target, args); }
			catch (TargetInvocationException e) { Host.Error(e.InnerException); }
		}

		// A message without a value (Awake, Start, Update, Invoke...): a method with no parameter. False if there is none.
		internal bool Message(string name)
		{
			foreach (MethodInfo m in Methods(GetType(), name))
				if (m.GetParameters().Length == 0) { Call(this, m, null); return true; }
			return false;
		}

		// SendMessage: a method taking the value (a value type only fits its own type) is preferred, else one with no parameter.
		internal bool Send(string name, object value)
		{
			MethodInfo none = null, one = null;
			foreach (MethodInfo m in Methods(GetType(), name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) none = none ?? m;
				else if (one == null && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) one = m;
			}
			MethodInfo pick = value != null ? one ?? none : none ?? one;
			if (pick == null) return false;
			Call(this, pick, pick == none ? null : new[] { value });
			return true;
		}

		public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Time.time + time, 0f));

		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			Host.invokes.Add((this, methodName, Time.time + time, repeatRate));

		// Runs at once up to the first yield; then resumed by the frame loop. Stops when the object is deactivated or destroyed.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(this, routine);
			Host.coroutines.Add(co);
			co.Step();
			return co;
		}

		public void StopCoroutine(IEnumerator routine) => Host.coroutines.RemoveAll(co => co.routine == routine);

		public static void print(object message) => Debug.Log(message);
	}
}
