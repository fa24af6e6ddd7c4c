/*
 * Resolves a keyboard input service from the Ninject kernel on each call, so the kernel's binding
 * decides which implementation and lifetime come back.
 */
using Ninject;
using Ninject.Parameters;

namespace Planet.Service.UserInput
{
	internal class InputServiceFactory : IInputServiceFactory
	{
		readonly IKernel _kernel;

		public InputServiceFactory(IKernel kernel)
		{
			_kernel = kernel;
		}

		public IKeyboardInputService CreateKeyboardInputService()
		{
			return _kernel.Get<IKeyboardInputService>();
		}
	}
}
