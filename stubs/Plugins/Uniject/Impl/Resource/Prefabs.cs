// Part of the Uniject stand-in: makes the scene instance of a [Resource] prefab.
using UnityEngine;
using Uniject.Extensions;

namespace Uniject.Impl.Resource {
	internal static class Prefabs {
		/// <summary>
		/// Instantiates the prefab at attribute.Path, names it (Name, else the path's last part) and puts
		/// it under the object at ScenePath keeping its local placement. With DontCreateDuplicates an
		/// object of that name already there is returned instead.
		/// </summary>
		internal static GameObject Instantiate (ResourceAttribute attribute)
		{
			string name = attribute.Name ?? attribute.Path.Substring (attribute.Path.LastIndexOf ('/') + 1);
			Transform parent = string.IsNullOrEmpty (attribute.ScenePath) ? null : SceneObjects.FindOrCreate (attribute.ScenePath).transform;
			if (attribute.DontCreateDuplicates) {
				GameObject existing = parent != null ? FindChild (parent, name) : GameObject.Find (name);
				if (existing != null)
					return existing;
			}
			Object prefab = Resources.Load (attribute.Path);
			GameObject instance = prefab is GameObject ? (GameObject)Object.Instantiate (prefab) : new GameObject ();
			instance.name = name;
			if (parent != null) {
				Transform transform = instance.transform;
				Vector3 position = transform.localPosition;
				Quaternion rotation = transform.localRotation;
				Vector3 scale = transform.localScale;
				transform.parent = parent;
				transform.localPosition = position;
				transform.localRotation = rotation;
				transform.localScale = scale;
			}
			return instance;
		}

		// Looks among the children only: Transform.Find would make the child under a blank prefab's instance.
		static GameObject FindChild (Transform parent, string name)
		{
			foreach (Transform child in parent)
				if (child.name == name)
					return child.gameObject;
			return null;
		}
	}
}
