// Part of the Uniject stand-in: finds scene objects and children by a path of names, making the missing ones.
using UnityEngine;

namespace Uniject.Extensions {
	internal static class SceneObjects {
		/// <summary>The object at a scene path such as "UI Root/ModalWindowsPanel"; missing parts are made.</summary>
		internal static GameObject FindOrCreate (string path)
		{
			GameObject found = GameObject.Find (path);
			if (found != null)
				return found;
			string[] parts = path.Split ('/');
			GameObject current = GameObject.Find (parts[0]) ?? new GameObject (parts[0]);
			for (int i = 1; i < parts.Length; i++)
				current = ChildOrCreate (current, parts[i]);
			return current;
		}

		/// <summary>The descendant of parent at a relative path such as "Background/Label"; missing parts are made.</summary>
		internal static GameObject ChildOrCreate (GameObject parent, string path)
		{
			GameObject current = parent;
			foreach (string part in path.Split ('/')) {
				if (part.Length == 0)
					continue;
				Transform child = current.transform.Find (part);
				if (child == null) {
					child = new GameObject (part).transform;
					child.gameObject.layer = current.layer;
					child.parent = current.transform;
					child.localPosition = Vector3.zero;
					child.localRotation = Quaternion.identity;
					child.localScale = Vector3.one;
				}
				current = child.gameObject;
			}
			return current;
		}
	}
}
