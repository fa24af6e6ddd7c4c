// Part of the Uniject stand-in: marks members set by reflection (the [Specify] fields), so they are not reported as unused.
using System;

namespace Uniject {
	[AttributeUsage (AttributeTargets.All, AllowMultiple = false)]
	public sealed class UsedImplicitlyAttribute : Attribute {
	}
}
