// Part of the Uniject stand-in: [Specify] names the scene object (on a parameter) or the child (on a field) that fills it.
using System;

namespace Uniject.Impl {
	[AttributeUsage (AttributeTargets.Parameter | AttributeTargets.Field | AttributeTargets.Property)]
	public class SpecifyAttribute : Attribute {
		public SpecifyAttribute ()
		{
		}

		public SpecifyAttribute (string path)
		{
			Path = path;
		}

		/// <summary>Path of names separated by '/'; on a field it is relative to the component's object, empty for the object itself.</summary>
		public string Path { get; set; }

		/// <summary>Make the child or component when it is missing. Prefabs are blank here, so a missing one is always made.</summary>
		public bool CreateIfMissing { get; set; }
	}
}
