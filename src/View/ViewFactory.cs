/*
 * Creates the main menu and account views by resolving their interfaces from the Ninject kernel on
 * every call. The kernel's bindings decide which instance comes back.
 */
using Ninject;
using Planet.View.AccountView;
using Planet.View.MainMenu.MainMenuView;

namespace Planet.View
{
	public class ViewFactory : IViewFactory
	{
		private readonly IKernel _kernel;

		public ViewFactory(IKernel kernel)
		{
			_kernel = kernel;
		}

		public virtual IMainMenuView CreateMainMenuView()
		{
			return _kernel.Get<IMainMenuView>();
		}

		public IAccountView CreateAccountView()
		{
			return _kernel.Get<IAccountView>();
		}
	}
}
