// Part of the Uniject stand-in: provides the asset named by the [Resource] attribute of the target it is injected into.
using Ninject.Activation;
using UnityEngine;

namespace Uniject.Impl {
	public class ResourceProvider<T> : Provider<T> where T : Object {
		protected override T CreateInstance (IContext context)
		{
			ResourceAttribute resource = Injection.Resource (context);
			return Resources.Load<T> (resource.Path);
		}
	}
}
