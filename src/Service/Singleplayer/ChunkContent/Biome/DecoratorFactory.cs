/*
 * Resolves a decorator from the Ninject kernel through the named binding that matches the
 * DecoratorType member's name; whether each call yields a fresh instance depends on that binding.
 */
using Ninject;
using Ninject.Parameters;
using Planet.Enums;
using Planet.Service.Singleplayer.ChunkContent.Generator;

namespace Planet.Service.Singleplayer.ChunkContent.Biome
{
	public class DecoratorFactory : IDecoratorFactory
	{
		private readonly IKernel _kernel;

		public DecoratorFactory(IKernel kernel)
		{
			_kernel = kernel;
		}

		public IDecorator CreateDecorator(DecoratorType type)
		{
			return _kernel.Get<IDecorator>(type.ToString());
		}
	}
}
