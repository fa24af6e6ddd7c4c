/*
 * Creates BlockData from a block id or from a Block. The overloads can add a data byte and light,
 * given either as one light byte or as separate sky and block light.
 */
namespace Planet.Model.Map.Block
{
	public interface IBlockDataFactory
	{
		BlockData CreateBlockData(byte blockId);

		BlockData CreateBlockData(byte blockId, byte data);

		BlockData CreateBlockData(byte blockId, byte data, byte skyLight, byte blockLight);

		BlockData CreateBlockData(Block block, byte data = 0x0);

		BlockData CreateBlockData(byte blockId, byte data, byte light);
	}
}
