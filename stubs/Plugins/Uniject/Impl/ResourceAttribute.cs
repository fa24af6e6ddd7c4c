// Part of the Uniject stand-in: [Resource] asks the kernel for an asset, or for a new instance of a prefab placed in the scene.
using System;

namespace Uniject.Impl {
	[AttributeUsage (AttributeTargets.Parameter | AttributeTargets.Field | AttributeTargets.Property)]
	public class ResourceAttribute : Attribute {
		public ResourceAttribute ()
		{
		}

		public ResourceAttribute (string path)
		{
			Path = path;
		}

		/// <summary>The path under Resources, e.g. "Prefabs/View/ProgressBar".</summary>
		public string Path { get; set; }

		/// <summary>Scene path of the object the instance is put under (made when missing).</summary>
		public string ScenePath { get; set; }

		/// <summary>Name given to the instance; by default the last part of Path.</summary>
		public string Name { get; set; }

		/// <summary>Reuse an object of that name already under ScenePath instead of making another.</summary>
		public bool DontCreateDuplicates { get; set; }
	}
}
