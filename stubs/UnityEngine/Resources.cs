// Part of the engine stand-in (UnityEngine): loads assets by path; real files come from the output's Resources/ folder,
// everything else (prefabs, art) is a blank object of the asked type; a prefab gets its layout (PrefabLayout) when one is shipped.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Internal;

namespace UnityEngine {
	public static class Resources {
		static readonly string[] s_Extensions = { ".txt", ".bytes", ".json", ".xml", "" };
		static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object> ();

		public static Object Load (string path) { return Load (path, typeof (Object)); }

		public static T Load<T> (string path) where T : Object { return (T)Load (path, typeof (T)); }

		public static Object Load (string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + ":" + path;
			lock (s_Loaded) {
				Object cached;
				if (s_Loaded.TryGetValue (key, out cached) && cached != null)
					return cached;
				Object loaded = Create (path, systemTypeInstance);
				if (loaded != null)
					s_Loaded[key] = loaded;
				return loaded;
			}
		}

		static Object Create (string path, Type type)
		{
			string name = path.Substring (path.LastIndexOf ('/') + 1);
			if (type == typeof (Object) || type == typeof (TextAsset)) {
				string file = FindFile (path);
				if (file != null) {
					TextAsset asset = new TextAsset (File.ReadAllBytes (file));
					asset.name = name;
					return asset;
				}
				if (type == typeof (TextAsset))
					return null;
			}
			if (type == typeof (Object) || type == typeof (GameObject))
				return Prefab (path, name);
			if (type.IsAbstract)
				return null;
			if (typeof (Component).IsAssignableFrom (type)) {
				GameObject prefab = Prefab (path, name);
				return prefab.GetComponent (type) ?? prefab.AddComponent (type);
			}
			Object blank = (Object)Activator.CreateInstance (type, true);
			blank.name = name;
			return blank;
		}

		static GameObject Prefab (string path, string name)
		{
			GameObject prefab = new GameObject (name, false) { m_Placeholder = true };
			PrefabLayout.Apply (prefab, Path.Combine (Path.Combine (AppDomain.CurrentDomain.BaseDirectory, "Resources"), path + ".layout"));
			return prefab;
		}

		static string FindFile (string path)
		{
			string dir = Path.Combine (AppDomain.CurrentDomain.BaseDirectory, "Resources");
			foreach (string ext in s_Extensions) {
				string file = Path.Combine (dir, path + ext);
				if (File.Exists (file))
					return file;
			}
			return null;
		}

		// Nothing is held that could be freed: loaded assets stay cached, as the engine keeps used ones.
		public static AsyncOperation UnloadUnusedAssets () { return new AsyncOperation (); }
	}
}
