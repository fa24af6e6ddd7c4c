// Part of the Uniject stand-in: the kernel-backed IGenericFactory that LateBoundModule binds for every service.
using Ninject;

namespace Uniject {
	public class GenericFactory<T> : Factory, IGenericFactory<T> {
		public GenericFactory (IKernel kernel) : base (kernel)
		{
		}

		public virtual T Create ()
		{
			return Kernel.Get<T> ();
		}

		public virtual T Create (string name)
		{
			return Kernel.Get<T> (name);
		}
	}
}
