/*
 * Hands out the sky and weather controllers by resolving each interface from the Ninject kernel on
 * every call. Whether a call yields a new or a shared instance depends on the kernel's bindings.
 */
using Ninject;
using Planet.Controller.Environment;
using Planet.Tools;

namespace Planet.Model.Environment
{
	public class EnvironmentControllersFactory : IEnvironmentControllersFactory
	{
		private readonly IKernel _kernel;

		public EnvironmentControllersFactory(IKernel kernel)
		{
			_kernel = kernel;
		}

		public ICloudsController CreateCloudsController()
		{
			return _kernel.Get<ICloudsController>();
		}

		public ISunController CreateSunController()
		{
			return _kernel.Get<ISunController>();
		}

		public IStarsController CreateStarsController()
		{
			return _kernel.Get<IStarsController>();
		}

		public IMoonController CreateMoonController()
		{
			return _kernel.Get<IMoonController>();
		}

		public ISkyCameraController CreateSkyCameraController()
		{
			return _kernel.Get<ISkyCameraController>();
		}

		public IWeatherController CreateWeatherController()
		{
			return _kernel.Get<IWeatherController>();
		}
	}
}
