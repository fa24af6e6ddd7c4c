/*
 * Gives block 106 a drop rule and growth. Harvesting with item 359 yields one block 106 with
 * metadata 0, and any other item yields nothing. On each UpdateTick for a cell that still holds
 * 106, there is a one-in-four chance to grow. Half of those growths extend one block downward, and
 * the other half try to wrap the block that the metadata points to. Placement goes through
 * IBlocksProcessService, and the positions filled are returned.
 */
using System.Collections.Generic;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Service.Map;
using Planet.Tools.Map;
using protocol;

namespace Planet.Model.Singleplayer.Map
{
    public class VinesBlockDecorator : BlockDecorator, IBlockDynamic
    {
        private readonly IBlocksProcessService _blocksProcessService;
        private readonly IMap _map;

        public VinesBlockDecorator(IMap map, IBlocksProcessService blocksProcessService)
        {
            _blocksProcessService = blocksProcessService;
            _map = map;
        }

        public override List<pItemStack> HarvestBlock(byte blockMetadata, int itemId)
        {
            if (itemId == 359)
            {
                return new List<pItemStack>
                {
                    new pItemStack
                    {
                        item = new pItem
                        {
                            type = 106,
                            metadata = 0
                        },
                        size = 1
                    }
                };
            }

            return new List<pItemStack>();
        }

        public IEnumerable<Vector3i> UpdateTick(Vector3i pos, bool isSurvival)
        {
            List<Vector3i> ret = new List<Vector3i>();
            
            BlockData b = _map.GetBlockData(pos);
            if (b.Id == 106 && BlockDecorator.Random.Next(4) == 0)
            {
                // Downward growth copies the current metadata, so the new vine faces the same way.
                ret.AddRange(BlockDecorator.Random.Next(2) == 0 ? CreateVineDown(pos.X, pos.Y - 1, pos.Z, b.Metadata) : CreateVineNear(pos.X, pos.Y, pos.Z, b.Metadata));
            }

            return ret;
        }

        /// <summary>
        /// Each metadata value selects the neighbour on one side: 8 gives +X, 2 gives −X, 1 gives
        /// +Z and 4 gives −Z. Any other value grows nothing.
        /// </summary>
        protected IEnumerable<Vector3i> CreateVineNear(int x, int y, int z, int metadata)
        {
            switch (metadata)
            {
                case 8:
                    return CreateVine(x + 1, y, z);
                case 2:
                    return CreateVine(x - 1, y, z);
                case 1:
                    return CreateVine(x, y, z + 1);
                case 4:
                    return CreateVine(x, y, z - 1);
                default:
                    return new List<Vector3i>();
            }
        }

        /// <summary>
        /// Acts only when the target cell is neither empty nor a vine. It then puts vines into the
        /// empty horizontal neighbours around that cell.
        /// </summary>
        protected IEnumerable<Vector3i> CreateVine(int x, int y, int z)
        {
            List<Vector3i> list = new List<Vector3i>();
            byte metadata = 0;

            BlockData data = _map.GetBlockData(x, y, z);
            if (!data.IsEmpty && data.Id != 106)
            {
                // The loop uses only the X and Z of each direction and keeps y fixed. Each new
                // vine gets the metadata that points back at the target. Example: for a target at
                // x=5, the neighbour at x=4 gets 8, and CreateVineNear turns 8 into x+1=5.
                for (int i = 0; i < Vector3i.Directions.Length - 2; ++i)
                {
                    Vector3i dir = Vector3i.Directions[i];
                    data = _map.GetBlockData(x + dir.X, y, z + dir.Z);
                    if (dir.X < 0)
                    {
                        metadata = 8;
                    }
                    else if (dir.X > 0)
                    {
                        metadata = 2;
                    }
                    else if (dir.Z < 0)
                    {
                        metadata = 1;
                    }
                    else if (dir.Z > 0)
                    {
                        metadata = 4;
                    }

                    if (data.IsEmpty)
                    {
                        list.Add(new Vector3i(x + dir.X, y, z + dir.Z));
                        _blocksProcessService.PutBlockData(106, metadata, new Vector3i(x + dir.X, y, z + dir.Z), false, false);
                    }
                }
            }


            return list;
        }

        /// <summary>
        /// Fills the given cell only if it is empty.
        /// </summary>
        protected IEnumerable<Vector3i> CreateVineDown(int x, int y, int z, int metadata)
        {
            List<Vector3i> list = new List<Vector3i>();
            BlockData data = _map.GetBlockData(x, y, z);
            if (data.IsEmpty)
            {
                list.Add(new Vector3i(x, y, z));
                _blocksProcessService.PutBlockData(106, (byte)metadata, new Vector3i(x, y, z), false, false);
            }

            return list;
        }
    }
}
