// Part of the engine stand-in (UnityEngine): a script's required component, which AddComponent adds first when missing.
using System;

namespace UnityEngine {
	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute {
		internal readonly Type m_Type;

		public RequireComponent (Type requiredComponent)
		{
			m_Type = requiredComponent;
		}
	}
}
