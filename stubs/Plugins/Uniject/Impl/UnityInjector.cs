// Part of the Uniject stand-in: holds the game's one Ninject kernel.
using Ninject;
using Ninject.Modules;

namespace Uniject.Impl {
	public static class UnityInjector {
		public static IKernel Kernel { get; private set; }

		/// <summary>Creates the kernel from the modules, loaded in the order given.</summary>
		public static void Initialize (params INinjectModule[] modules)
		{
			Kernel = new StandardKernel (modules);
		}
	}
}
