/*
 * Hands out block builders by resolving each requested builder interface from the Ninject kernel
 * given at construction. Every method is a single Get call, so which class comes back, and whether
 * it is new or shared, depends on the kernel's bindings. All methods except
 * CreaateSimpleLightBlockBuilder return the result typed as IBlockBuilder.
 */
using Ninject;

namespace Planet.Model.Map.Block.Builder
{
	public class BlockBuilderFactory : IBlockBuilderFactory
	{
		/// <summary>
		/// Container used for every lookup; resolving an interface that has no binding fails at
		/// call time.
		/// </summary>
		private readonly IKernel _kernel;

		public BlockBuilderFactory(IKernel kernel)
		{
			_kernel = kernel;
		}

		/// <summary>
		/// Resolves IBlockBuilder itself rather than a more specific builder interface.
		/// </summary>
		public IBlockBuilder CreateSimpleBlockBuilder()
		{
			return _kernel.Get<IBlockBuilder>();
		}

		/// <summary>
		/// Keeps the specific return type, so callers reach ISimpleLightBlockBuilder members
		/// without a cast.
		/// </summary>
		public ISimpleLightBlockBuilder CreaateSimpleLightBlockBuilder()
		{
			return _kernel.Get<ISimpleLightBlockBuilder>();
		}

		/// <summary>
		/// Like the methods below, resolves a builder-specific interface but hands it back as
		/// IBlockBuilder, so callers see only the common builder contract.
		/// </summary>
		public IBlockBuilder CreateDoorBlockBuilder()
		{
			return _kernel.Get<IDoorBuilder>();
		}

		public IBlockBuilder CreateBrewingStandBlockBuilder()
		{
			return _kernel.Get<IBrewingStandBuilder>();
		}

		public IBlockBuilder CreateLogBlockBuilder()
		{
			return _kernel.Get<ILogBuilder>();
		}

		public IBlockBuilder CreateTrapBlockBuilder()
		{
			return _kernel.Get<ITrapDoorBuilder>();
		}

		public IBlockBuilder CreateCrossBuilder()
		{
			return _kernel.Get<ICrossBuilder>();
		}

		public IBlockBuilder CreateFenceGateBuilder()
		{
			return _kernel.Get<IFenceGateBuilder>();
		}

		public IBlockBuilder CreateCakeBuilder()
		{
			return _kernel.Get<ICakeBuilder>();
		}

		public IBlockBuilder CreateTorchBuilder()
		{
			return _kernel.Get<ITorchBuilder>();
		}

		public IBlockBuilder CreateFenceBuilder()
		{
			return _kernel.Get<IFenceBuilder>();
		}

		public IBlockBuilder CreateCobbleStoneWallBuilder()
		{
			return _kernel.Get<ICobbleStoneWallBuilder>();
		}

		public IBlockBuilder CreateCrossPaneBuilder()
		{
			return _kernel.Get<ICrossPaneBuilder>();
		}

		public IBlockBuilder CreateFlowingBuilder()
		{
			return _kernel.Get<IFlowingBuilder>();
		}

		public IBlockBuilder CreateAsymmetricBuilder()
		{
			return _kernel.Get<IAsymmetricBlockBuilder>();
		}

		public IBlockBuilder CreateSnowPlateBuilder()
		{
			return _kernel.Get<ISnowPlateBuilder>();
		}

		public IBlockBuilder CreateGridBuilder()
		{
			return _kernel.Get<IGridBuilder>();
		}

		public IBlockBuilder CreateDirectionalBlockBuilder()
		{
			return _kernel.Get<IDirectionalBlockBuilder>();
		}

		public IBlockBuilder CreateStairsBlockBuilder()
		{
			return _kernel.Get<IStairsBuilder>();
		}

		public IBlockBuilder CreateCactusBuilder()
		{
			return _kernel.Get<ICactusBuilder>();
		}

		public IBlockBuilder CreateSlimeBlockBuilder()
		{
			return _kernel.Get<ISlimeBlockBuilder>();
		}

		public IBlockBuilder CreateStemBuilder()
		{
			return _kernel.Get<IStemBuilder>();
		}

		public IBlockBuilder CreateCauldronBuilder()
		{
			return _kernel.Get<ICauldronBuilder>();
		}

		public IBlockBuilder CreateVinesBuilder()
		{
			return _kernel.Get<IVinesBuilder>();
		}

		public IBlockBuilder CreateDoublePlantsBuilder()
		{
			return _kernel.Get<IDoublePlantsBuilder>();
		}

	    public IBlockBuilder CreateColoredBlockBuilder()
	    {
	        return _kernel.Get<IColoredBlockBuilder>();
	    }

	    public IBlockBuilder CreateStainedGlassBlockBuilder()
	    {
	        return _kernel.Get<IStainedGlassBlockBuilder>();
	    }

	    public IBlockBuilder CreateColoredCrossPaneBuilder()
	    {
	        return _kernel.Get<IColoredCrossPaneBuilder>();
	    }

	    public IBlockBuilder CreateHayBaleBlockBuilder()
	    {
	        return _kernel.Get<IHayBaleBlockBuilder>();
	    }

	    public IBlockBuilder CreateFireBuilder()
	    {
	        return _kernel.Get<IFireBuilder>();
	    }

	    public IBlockBuilder CreateBedBuilder()
	    {
	        return _kernel.Get<IBedBlockBuilder>();
	    }
	}
}
