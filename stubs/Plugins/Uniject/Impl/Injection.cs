// Part of the Uniject stand-in: reads the Uniject attributes of the target a request injects into.
using Ninject.Activation;

namespace Uniject.Impl {
	internal static class Injection {
		internal static ResourceAttribute Resource (IContext context)
		{
			return Attribute<ResourceAttribute> (context);
		}

		internal static SpecifyAttribute Specify (IContext context)
		{
			return Attribute<SpecifyAttribute> (context);
		}

		static T Attribute<T> (IContext context) where T : class
		{
			if (context.Request.Target == null)
				return null;
			object[] found = context.Request.Target.GetCustomAttributes (typeof (T), true);
			return found.Length == 0 ? null : (T)found[0];
		}
	}
}
