/*
 * Defines plants two blocks tall. The low three bits of the metadata pick one of six species, and
 * bit 8 marks the top half. Placement writes the bottom half, and DependentPut adds the top half
 * one cell above it. GetFace and GetPreviewFace pick rects from a bottom/top texture table, with
 * separate front and back rects for the sunflower. A change above or below, or breaking either
 * half, removes both halves through BreakBlock.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Service.Map;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    public class DoublePlantBlock : PlantBlock
    {
        /// <summary>
        /// The values follow the same order as TextureNames and DoublePlantTypes.
        /// </summary>
        public enum DoublePlantMetadata
        {
            Sunflower = 0,
            Lilac = 1,
            Tallgrass = 2,
            Fern = 3,
            Rose = 4,
            Peony = 5
        }

        private static readonly string[] TextureNames =
        {
            "double_plant_sunflower",
            "double_plant_syringa",
            "double_plant_grass",
            "double_plant_fern",
            "double_plant_rose",
            "double_plant_paeonia"
        };

        public static string[] DoublePlantTypes =
        {
            LangResources.Blocks.Sunflower,
            LangResources.Blocks.Lilac,
            LangResources.Blocks.DoubleTallgrass,
            LangResources.Blocks.LargeFern,
            LangResources.Blocks.RoseBush,
            LangResources.Blocks.Peony
        };

        /// <summary>
        /// Localized names in DoublePlantTypes order. The entries stay null until
        /// UpdateLocalization fills them.
        /// </summary>
        public static string[] DoublePlantNames = new string[DoublePlantTypes.Length];

        private Rect _sunflowerFrontTexture;
        private Rect _sunflowerBackTexture;

        private const float _crashParticleOffsetX = 0.025f;
        private const float _crashParticleOffsetY = 0.015f;


        /// <summary>
        /// Row 0 holds the bottom-half rects and row 1 the top-half rects, with one column per
        /// species.
        /// </summary>
        private readonly Rect[,] _textures = new Rect[2, DoublePlantTypes.Length];

        public DoublePlantBlock(byte id, BlockMaterial material)
            : base(id, material)
        {
        }

        public override bool CanBePlaced(IMap map, CardinalDirections side, Vector3i hitPosition)
        {
            // Checks the block beneath the target cell: it must be of dirt or grass material and
            // must not have id 110.
            var position = hitPosition + (Vector3i) side + Vector3i.Down;
            var block = map.GetBlock(position.X, position.Y, position.Z);
            if (block == null ||
                (block.Material != BlockMaterial.Dirt && block.Material != BlockMaterial.Grass) ||
                block.Id == 110)
            {
                return false;
            }

            return base.CanBePlaced(map, side, hitPosition);
        }

        public override Vector3 GetCursorSize(byte metaData)
        {
            return GetSize(metaData) + new Vector3(0.05f, 1.05f, 0.05f);
        }

        public override Vector3 GetCursorOffset(byte metaData)
        {
            // Centres the 2.05-tall cursor from GetCursorSize over both halves. It moves down half
            // a block from a top half (bit 8) and up half a block from a bottom half.
            return new Vector3(0, (metaData & 8) == 8 ? -0.5f : 0.5f, 0);
        }

        public override void DependentPut(IBlocksProcessService blockProcessService, byte blockData, Vector3i blockPos)
        {
            // Top-half bytes return at once. A bottom half writes its top half one cell up with
            // bit 8 set.
            if (!IsBottomBlock(blockData))
            {
                return;
            }

            blockProcessService.PutBlockData(Id, (byte) (blockData | 8), blockPos + Vector3i.Up, false, false);
            base.DependentPut(blockProcessService, blockData, blockPos);
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            // Each species gets a _bottom rect and a _top rect. The sunflower also gets front and
            // back rects.
            for (var i = 0; i < TextureNames.Length; ++i)
            {
                _textures[0, i] = atlasResources.GetBlockTextureRect(TextureNames[i] + "_bottom");
                _textures[1, i] = atlasResources.GetBlockTextureRect(TextureNames[i] + "_top");
            }

            _sunflowerFrontTexture = atlasResources.GetBlockTextureRect("double_plant_sunflower_front");
            _sunflowerBackTexture = atlasResources.GetBlockTextureRect("double_plant_sunflower_back");
        }


        public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            BlockBuilder = blockBuilderFactory.CreateDoublePlantsBuilder();
        }

        public override int SubBlocksCount
        {
            get { return DoublePlantTypes.Length; }
        }

        public override void UpdateLocalization()
        {
            for (var i = 0; i < SubBlocksCount; ++i)
            {
                DoublePlantNames[i] = LangResources.Get(DoublePlantTypes[i], "Blocks");
            }
        }

        private bool IsBottomBlock(byte metadata)
        {
            // Bit 8 clear means the bottom half.
            return (metadata & 8) == 0;
        }

        private byte CleanMedatada(byte metadata)
        {
            // Drops bit 8 and higher, leaving the species index.
            return (byte) (metadata & 7);
        }

        public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North,
            byte metaData = 0)
        {
            var data = CleanMedatada(metaData);
            // For the sunflower (species 0), the Top and Bottom faces return the front and back
            // rects. Every other face and species uses the rect for its half. Example: metadata 9
            // (top half, species 1) gives _textures[1, 1].
            if (data == 0)
            {
                if (face == CubeFace.Top)
                {
                    return _sunflowerFrontTexture;
                }

                if (face == CubeFace.Bottom)
                {
                    return _sunflowerBackTexture;
                }
            }

            return IsBottomBlock(metaData)
                ? _textures[0, data]
                : _textures[1, data];
        }

        public override Rect GetPreviewFace(CubeFace face, byte metaData = 0)
        {
            var data = CleanMedatada(metaData);
            // The preview shows the sunflower's front rect, or the top-half rect for any other
            // species.
            return data == 0 ? _sunflowerFrontTexture : _textures[1, data];
        }

        public override string GetName(byte metaData = 0)
        {
            return DoublePlantNames[CleanMedatada(metaData)];
        }

        public override Vector2 GetCrashParticleFace(byte metaData = 0)
        {
            // The particle face is the preview rect's x and y, nudged by the two small constant
            // offsets.
            return new Vector2(GetPreviewFace(CubeFace.Left, metaData).x + _crashParticleOffsetX,
                GetPreviewFace(CubeFace.Left, metaData).y + _crashParticleOffsetY);
        }

        public override void OnNeighborBlockChange(IBlocksProcessService blockProcessService, IMap map,
            Vector3i position, Vector3i direction)
        {
            // Reacts only to changes above or below. If position is now air or fluid, the plant
            // half at position + direction is broken without an event.
            if (direction != Vector3i.Up && direction != Vector3i.Down)
            {
                return;
            }

            var blockData = map.GetBlockData(position.X, position.Y, position.Z);
            if (blockData.Id == 0 || blockData.IsFluid)
            {
                BreakBlock(map, blockProcessService, position + direction, null, false);
            }
        }

        public override void BreakBlock(IMap map, IBlocksProcessService blockProcessService, Vector3i position,
            float? particlesLight = null, bool sendEvent = true)
        {
            var blockData = map.GetBlockData(position.X, position.Y, position.Z);

            // Stops unless the cell's data has IsCrossBlock set.
            if (!blockData.IsCrossBlock)
            {
                return;
            }

            var isBottomBlock = IsBottomBlock(blockData.Data);

            // Only the bottom half's removal carries sendEvent, so one event results whichever
            // half is broken first.
            blockProcessService.RemoveBlockData(position, isBottomBlock & sendEvent, isBottomBlock & sendEvent);

            var doublePlantPosition = isBottomBlock ? position + Vector3i.Up : position + Vector3i.Down;

            if (map.GetBlockData(doublePlantPosition.X, doublePlantPosition.Y, doublePlantPosition.Z)
                .IsCrossBlock)
            {
                blockProcessService.RemoveBlockData(doublePlantPosition, (!isBottomBlock) & sendEvent,
                    (!isBottomBlock) & sendEvent);
            }
        }
    }
}
