// Part of the engine stand-in (UnityEngine): calls script methods by name, as the engine's messages do.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Internal {
	internal static class Messages {
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_Cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo> ();

		// The script's method of that name (private ones and those of base scripts too), or null.
		internal static MethodInfo Find (Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string> (type, name);
			MethodInfo found;
			lock (s_Cache) {
				if (s_Cache.TryGetValue (key, out found))
					return found;
			}
			for (Type t = type; t != null && t != typeof (MonoBehaviour) && found == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters ().Length > 1)
						continue;
					if (found == null || m.GetParameters ().Length < found.GetParameters ().Length)
						found = m;
				}
			}
			lock (s_Cache)
				s_Cache[key] = found;
			return found;
		}

		// Calls the method if the script has it; an exception it throws is logged, as the engine does.
		internal static object Call (MonoBehaviour target, string name, object arg = null)
		{
			MethodInfo m = Find (target.GetType (), name);
			if (m == null)
				return null;
			return Invoke (target, m, arg);
		}

		internal static object Invoke (MonoBehaviour target, MethodInfo m, object arg)
		{
			ParameterInfo[] ps = m.GetParameters ();
			object[] args;
			if (ps.Length == 0)
				args = null;
			else if (arg == null && ps[0].ParameterType.IsValueType)
				args = new object[] { Activator.CreateInstance (ps[0].ParameterType) };
			else
				args = new object[] { arg };
			try {
				return m.Invoke (target, args);
			} catch (TargetInvocationException e) {
				Debug.LogException (e.InnerException ?? e, target);
			} catch (ArgumentException e) {
				Debug.LogException (e, target);
			}
			return null;
		}

		// Sends the message to every script of an active object; true when one had the method.
		internal static bool Send (GameObject go, string name, object arg)
		{
			if (!go.activeInHierarchy)
				return false;
			bool received = false;
			foreach (Component c in go.m_Components.ToArray ()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed)
					continue;
				MethodInfo m = Find (mb.GetType (), name);
				if (m == null)
					continue;
				received = true;
				Invoke (mb, m, arg);
			}
			return received;
		}
	}
}
