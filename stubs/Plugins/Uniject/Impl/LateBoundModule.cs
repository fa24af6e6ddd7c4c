// Part of the Uniject stand-in: binds what is resolved only when the game asks for it: a factory for every service.
using Ninject.Modules;

namespace Uniject.Impl {
	public class LateBoundModule : NinjectModule {
		public override void Load ()
		{
			Bind (typeof (IGenericFactory<>)).To (typeof (GenericFactory<>));
		}
	}
}
