/*
 * Ninject module whose Load adds no bindings to the kernel.
 */
using Ninject;
using Ninject.Modules;

namespace Planet {
	public class BenchmarkModule : NinjectModule {

		public BenchmarkModule () {
		}

		public override void Load () {
		}
	}
}
