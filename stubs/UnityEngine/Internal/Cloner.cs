// Part of the engine stand-in (UnityEngine): Instantiate's copying of objects and hierarchies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine.Internal {
	internal static class Cloner {
		internal static Object Clone (Object original, Transform parent, bool place, Vector3 position, Quaternion rotation)
		{
			if (original == null)
				throw new ArgumentException ("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null) {
				Object copy = NewInstance (original.GetType ());
				// Every instance field is copied, private and [NonSerialized] ones included,
				// whereas Unity's Instantiate of a non-GameObject asset such as a ScriptableObject
				// copies only what it serializes.
				CopyFields (original, copy, null, true);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject source = go ?? comp.gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>> ();
			GameObject root = CloneTree (source, map, pairs);
			foreach (KeyValuePair<Component, Component> p in pairs)
				CopyFields (p.Key, p.Value, map, false);
			root.name = source.name + "(Clone)";
			if (parent != null)
				root.transform.AttachClone (parent);
			if (place) {
				root.transform.position = position;
				root.transform.rotation = rotation;
			}
			EngineLoop.TreeAdded (root);
			return go != null ? (Object)root : map[comp];
		}

		static GameObject CloneTree (GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject (source.name, true);
			map[source] = dst;
			map[source.transform] = dst.transform;
			dst.layer = source.layer;
			dst.tag = source.tag;
			dst.m_Placeholder = source.m_Placeholder;
			if (!source.activeSelf)
				dst.SetActive (false);
			dst.transform.localPosition = source.transform.localPosition;
			dst.transform.localRotation = source.transform.localRotation;
			dst.transform.localScale = source.transform.localScale;
			foreach (Component c in source.m_Components) {
				if (c is Transform || c.m_Destroyed)
					continue;
				Component copy = (Component)NewInstance (c.GetType ());
				dst.AttachComponent (copy);
				Behaviour b = c as Behaviour;
				if (b != null)
					((Behaviour)copy).m_Enabled = b.m_Enabled;
				map[c] = copy;
				pairs.Add (new KeyValuePair<Component, Component> (c, copy));
			}
			foreach (Transform child in source.transform.m_Children) {
				if (child.m_Destroyed)
					continue;
				GameObject childCopy = CloneTree (child.gameObject, map, pairs);
				childCopy.transform.AttachClone (dst.transform);
			}
			return dst;
		}

		static Object NewInstance (Type type)
		{
			try {
				return (Object)Activator.CreateInstance (type, true);
			} catch (MissingMethodException) {
				return (Object)FormatterServices.GetUninitializedObject (type);
			}
		}

		// Copies what the engine would serialize (public or [SerializeField] fields); the stand-ins' own
		// plain state (values, texts, objects and arrays of objects, such as a renderer's materials) is copied too.
		// References to objects inside the cloned hierarchy are re-pointed.
		static void CopyFields (object src, object dst, Dictionary<Object, Object> map, bool all)
		{
			for (Type t = src.GetType (); t != null && t != typeof (MonoBehaviour) && t != typeof (Behaviour) && t != typeof (Component) && t != typeof (Object); t = t.BaseType) {
				bool standIn = t.Assembly == typeof (Object).Assembly || t.Assembly.GetName ().Name == "Plugins";
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsNotSerialized && !all)
						continue;
					bool serialized = f.IsPublic || HasAttribute (f, "SerializeField");
					bool plain = f.FieldType.IsValueType || f.FieldType == typeof (string) || typeof (Object).IsAssignableFrom (f.FieldType)
						|| (f.FieldType.IsArray && typeof (Object).IsAssignableFrom (f.FieldType.GetElementType ()));
					if (!(all || serialized || (standIn && plain)))
						continue;
					if (typeof (Delegate).IsAssignableFrom (f.FieldType))
						continue;
					f.SetValue (dst, Remap (f.GetValue (src), map));
				}
			}
		}

		static bool HasAttribute (FieldInfo f, string name)
		{
			foreach (object a in f.GetCustomAttributes (true))
				if (a.GetType ().Name == name || a.GetType ().Name == name + "Attribute")
					return true;
			return false;
		}

		static object Remap (object value, Dictionary<Object, Object> map)
		{
			if (value == null)
				return value;
			Object o = value as Object;
			if (o != null) {
				Object mapped;
				return map != null && map.TryGetValue (o, out mapped) ? mapped : o;
			}
			Array array = value as Array;
			if (array != null) {
				Array copy = (Array)array.Clone ();
				// An array of rank above 1 is only copied, with its object references left
				// pointing at the originals; Unity does not serialize such arrays, so its clone
				// keeps the value its own initializer gave.
				if (array.Rank == 1)
					for (int i = 0; i < copy.Length; i++)
						copy.SetValue (Remap (copy.GetValue (i), map), i);
				return copy;
			}
			Type type = value.GetType ();
			// A serializable class held by a component is copied with it, as the engine serializes it.
			if (map != null && type.IsClass && type.IsSerializable && type != typeof (string) && !(value is IEnumerable)) {
				object copy = FormatterServices.GetUninitializedObject (type);
				CopyFields (value, copy, map, true);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition () == typeof (List<>)) {
				IList copy = (IList)Activator.CreateInstance (type);
				foreach (object item in (IList)value)
					copy.Add (Remap (item, map));
				return copy;
			}
			// Anything else, such as a Dictionary or a HashSet, passes on as the same reference,
			// so the original and the clone share it; Unity does not serialize those, so its clone
			// keeps the value its own initializer gave.
			return value;
		}
	}
}
