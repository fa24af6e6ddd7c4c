/*
 * Supplies block builders, with one creation method for each builder kind, so callers can get a
 * mesh builder without naming an implementation type. Every method returns the general
 * IBlockBuilder contract, except the simple-light method, which is declared to return
 * ISimpleLightBlockBuilder.
 */
namespace Planet.Model.Map.Block.Builder
{
	public interface IBlockBuilderFactory
	{
		IBlockBuilder CreateSimpleBlockBuilder();

		/// <summary>
		/// This is the only creator typed as ISimpleLightBlockBuilder rather than IBlockBuilder, so
		/// callers that need that type should get it from here.
		/// </summary>
		ISimpleLightBlockBuilder CreaateSimpleLightBlockBuilder();

		IBlockBuilder CreateDoorBlockBuilder();

		IBlockBuilder CreateBrewingStandBlockBuilder();

		IBlockBuilder CreateLogBlockBuilder();

		IBlockBuilder CreateTrapBlockBuilder();

		IBlockBuilder CreateCrossBuilder();

		IBlockBuilder CreateTorchBuilder();

		IBlockBuilder CreateFlowingBuilder();

		IBlockBuilder CreateFenceBuilder();

		IBlockBuilder CreateCobbleStoneWallBuilder();

		IBlockBuilder CreateFenceGateBuilder();

		IBlockBuilder CreateCakeBuilder();

		IBlockBuilder CreateAsymmetricBuilder();

		IBlockBuilder CreateSnowPlateBuilder();

		IBlockBuilder CreateGridBuilder();

		IBlockBuilder CreateDirectionalBlockBuilder();

		IBlockBuilder CreateStairsBlockBuilder();

		IBlockBuilder CreateCrossPaneBuilder();

		IBlockBuilder CreateCactusBuilder();

		IBlockBuilder CreateSlimeBlockBuilder();

		IBlockBuilder CreateStemBuilder();

		IBlockBuilder CreateHayBaleBlockBuilder();

		IBlockBuilder CreateCauldronBuilder();

		IBlockBuilder CreateVinesBuilder();

		IBlockBuilder CreateBedBuilder();

		IBlockBuilder CreateDoublePlantsBuilder();

		IBlockBuilder CreateColoredBlockBuilder();

		IBlockBuilder CreateStainedGlassBlockBuilder();

		IBlockBuilder CreateFireBuilder();

		IBlockBuilder CreateColoredCrossPaneBuilder();
	}
}
