/*
 * Sapling plant block with six variants chosen by metadata, each with its own texture and
 * localized name. Placement adds a ground check to the PlantBlock rules: the cell below the target
 * must hold one of three block ids. BlockNames is static and shared by every instance and is
 * filled by UpdateLocalization. The textures belong to each instance and are filled by
 * RegisterTexture from BlockTextures.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Material;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    public class SaplingBlock : PlantBlock
    {
        /// <summary>
        /// Texture names in BlockTypes order; the last two variants share one atlas entry.
        /// </summary>
        private static readonly string[] BlockTextures =
        {
            "sapling_oak",
            "sapling_spruce",
            "sapling_birch",
            "sapling_jungle",
            "missing_block",
            "missing_block"
        };

        public static string[] BlockTypes =
        {
            LangResources.Blocks.SaplingOak,
            LangResources.Blocks.SaplingSpruce,
            LangResources.Blocks.SaplingBirch,
            LangResources.Blocks.SaplingJungle,
            LangResources.Blocks.AcaciaSapling,
            LangResources.Blocks.DarkOakSapling
        };

        /// <summary>
        /// Static, so every SaplingBlock instance reads and overwrites the same names.
        /// </summary>
        public static string[] BlockNames = new string[BlockTypes.Length];

        private readonly Rect[] _textures = new Rect[BlockTypes.Length];

        public SaplingBlock(byte id, BlockMaterial material)
            : base(id, material)
        {
        }

        public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North,
            byte metaData = 0)
        {
            // Only the low three bits of metadata select the variant; higher bits are ignored.
            return _textures[metaData & 7];
        }

        public override bool IsValidMetadata(short metadata)
        {
            // Accepts any metadata up to 3, so the first four variants pass, and so do negative
            // values.
            return metadata <= 3;
        }

        public override bool CanBePlaced(IMap map, CardinalDirections side, Vector3i hitPosition)
        {
            return base.CanBePlaced(map, side, hitPosition) &&
                   CanPlaceBlockOn(map, side, hitPosition);
        }

        private bool CanPlaceBlockOn(IMap map, CardinalDirections side, Vector3i hitPosition)
        {
            // The target cell is the hit block moved one step toward the clicked side, and the
            // ground is the cell below it. For a hit at (5,10,5) whose side converts to (0,1,0),
            // the ground is (5,10,5) itself.
            var blockPos = hitPosition + (Vector3i)side + Vector3i.Down;
            var block = map.GetBlock((int)blockPos.X, (int)blockPos.Y, (int)blockPos.Z);

            // An empty lookup (null) rejects placement, as does any id other than these three.
            return block != null && (block.Id == 2 || block.Id == 3 || block.Id == 60);
        }

        public override int SubBlocksCount
        {
            get { return BlockTypes.Length; }
        }

        public override string GetName(byte metaData = 0)
        {
            return BlockNames[metaData & 7];
        }

        public override void UpdateLocalization()
        {
            for (var i = 0; i < BlockTypes.Length; i++)
            {
                BlockNames[i] = LangResources.Get(BlockTypes[i], "Blocks");
            }
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            for (var i = 0; i < BlockTypes.Length; i++)
            {
                _textures[i] = atlasResources.GetBlockTextureRect(BlockTextures[i]);
            }
        }
    }
}
