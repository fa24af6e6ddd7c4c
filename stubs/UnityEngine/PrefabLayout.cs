// Part of the engine stand-in (UnityEngine): puts a prefab's layout, the part of a prefab that the game's code reads,
// on the blank prefab that Resources.Load gives. The layout is the text file "<prefab path>.layout" under the output's
// Resources/ folder, one line an object ('#' starts a comment):
//   PATH: Type member=value member=value Type ...
// PATH is the object under the prefab's top ("." for the top), made when missing. Each Type is a component it
// carries (added, or the one already there, such as its Transform), or GameObject for the object itself (active=false
// for a part the prefab holds hidden), followed by the members set on it. A value is a
// number, true/false, an enum name or a text; for an object, transform or component member, the path of an object
// from this one (".." is the parent; empty for none); for a struct or class member, a comma list of its fields in their declared
// order (a Vector3 "0,1.6,0"; an NGUI anchor "..,0,10": target, relative, absolute); for an asset such as a material,
// a blank one of that name; for an array, a comma list of its elements (materials "body,wool").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine {
	static class PrefabLayout {
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type> ();

		internal static void Apply (GameObject prefab, string file)
		{
			if (!File.Exists (file))
				return;
			foreach (string raw in File.ReadAllLines (file)) {
				string line = raw.Split ('#')[0].Trim ();
				int colon = line.IndexOf (": ", StringComparison.Ordinal);
				if (line.Length == 0 || colon < 0)
					continue;
				GameObject target = Find (prefab.transform, line.Substring (0, colon)).gameObject;
				object component = null;
				foreach (string token in line.Substring (colon + 2).Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)) {
					int eq = token.IndexOf ('=');
					if (token == "GameObject") {
						component = target;
					} else if (eq < 0) {
						Type type = ComponentType (token);
						component = target.GetComponent (type) ?? target.AddComponent (type);
					} else {
						Set (component, token.Substring (0, eq), token.Substring (eq + 1), target.transform);
					}
				}
			}
		}

		// A path from an object: ".." is its parent, "." itself; a missing child of a blank prefab is made.
		static Transform Find (Transform from, string path)
		{
			foreach (string part in path.Split ('/'))
				from = part == ".." ? from.parent : part == "." ? from : from.Find (part);
			return from;
		}

		static Type ComponentType (string name)
		{
			Type type;
			if (s_Types.TryGetValue (name, out type))
				return type;
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies ()) {
				Type[] types;
				try {
					types = assembly.GetTypes ();
				} catch (ReflectionTypeLoadException e) {
					types = e.Types;
				}
				foreach (Type t in types)
					if (t != null && t.Name == name && typeof (Component).IsAssignableFrom (t))
						return s_Types[name] = t;
			}
			throw new ArgumentException ("Prefab layout: no component type " + name);
		}

		static void Set (object target, string name, string value, Transform owner)
		{
			for (Type t = target.GetType (); t != null; t = t.BaseType) {
				FieldInfo field = t.GetField (name, Members | BindingFlags.DeclaredOnly);
				if (field != null) {
					field.SetValue (target, Parse (field.FieldType, value, owner, field.GetValue (target)));
					return;
				}
				PropertyInfo property = t.GetProperty (name, Members | BindingFlags.DeclaredOnly);
				if (property != null) {
					property.SetValue (target, Parse (property.PropertyType, value, owner, property.GetValue (target, null)), null);
					return;
				}
			}
			throw new ArgumentException ("Prefab layout: " + target.GetType ().Name + " has no member " + name);
		}

		static object Parse (Type type, string value, Transform owner, object current)
		{
			if (type == typeof (string))
				return value;
			if (type.IsEnum)
				return Enum.Parse (type, value);
			if (type.IsPrimitive)
				return Convert.ChangeType (value, type, CultureInfo.InvariantCulture);
			if (value.Length == 0 && !type.IsValueType)
				return null;
			if (type == typeof (Transform))
				return Find (owner, value);
			if (type == typeof (GameObject))
				return Find (owner, value).gameObject;
			if (typeof (Component).IsAssignableFrom (type))
				return Find (owner, value).GetComponent (type);
			if (typeof (Object).IsAssignableFrom (type)) {
				var asset = (Object) Activator.CreateInstance (type, true);
				asset.name = value;
				return asset;
			}
			if (type.IsArray) {
				string[] items = value.Split (',');
				Array array = Array.CreateInstance (type.GetElementType (), items.Length);
				for (int i = 0; i < items.Length; i++)
					array.SetValue (Parse (type.GetElementType (), items[i], owner, null), i);
				return array;
			}
			object made = current ?? Activator.CreateInstance (type, true);
			string[] parts = value.Split (',');
			FieldInfo[] fields = type.GetFields (Members);
			for (int i = 0; i < parts.Length; i++)
				fields[i].SetValue (made, Parse (fields[i].FieldType, parts[i], owner, fields[i].GetValue (made)));
			return made;
		}
	}
}
