/*
 * Sixteen dye variants share one item, keyed by metadata, each entry holding a localization key,
 * texture name and the Name and Texture filled by UpdateLocalization and RegisterTexture. Use has
 * two effects: bone meal (metadata 15) on a fertilizable block outside a spawn chunk, and any dye
 * on block 118 when its stored info allows it. Both hand the change to ApplyItemToBlock and return
 * true; any other target returns false.
 */
using System.Collections.Generic;
using Planet.Controller.Entity;
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block;
using Planet.Service.Map;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Item.Data
{
    public class ItemDye : ItemRawMaterial
    {
        public enum DyeMetadata
        {
            InkSac = 0,
            RoseRed = 1,
            CactusGreen = 2,
            CocoaBeans = 3,
            LapisLazuli = 4,
            PurpleDye = 5,
            CyanDye = 6,
            LightGrayDye = 7,
            GrayDye = 8,
            PinkDye = 9,
            LimeDye = 10,
            DandelionYellow = 11,
            LightBlueDye = 12,
            MagentaDye = 13,
            OrangeDye = 14,
            BoneMeal = 15,
        }

        /// <summary>
        /// Keyed by the DyeMetadata values 0 to 15; its count is SubItemsCount.
        /// </summary>
        public Dictionary<int, DyeInfo> ItemDyeInfos;

        /// <summary>
        /// Blocks on which the "Bone Meal" can fertilize.
        /// </summary>
        private static readonly HashSet<byte> FertilizableBlocks = new HashSet<byte>
        {
            59,
            142,
            141,
            207,
            105,
            104,
            6,
            2,
            175,
            83,
            127,
            31,
            39,
            40,
            38,
            37,
        };

        public ItemDye(short id) : base(id)
        {
            ItemDyeInfos = new Dictionary<int, DyeInfo>()
            {
                { (int)DyeMetadata.InkSac, new DyeInfo(LangResources.Items.InkSac, "inc_sac") },
                { (int)DyeMetadata.RoseRed, new DyeInfo(LangResources.Items.RoseRed, "rose_red") },
                { (int)DyeMetadata.CactusGreen, new DyeInfo(LangResources.Items.CactusGreen, "cactus_green") },
                { (int)DyeMetadata.CocoaBeans, new DyeInfo(LangResources.Items.CocoaBeans, "cocoa_beans") },
                { (int)DyeMetadata.LapisLazuli, new DyeInfo(LangResources.Items.LapisLazuli, "lapis_lazuli") },
                { (int)DyeMetadata.PurpleDye, new DyeInfo(LangResources.Items.PurpleDye, "purple_dye") },
                { (int)DyeMetadata.CyanDye, new DyeInfo(LangResources.Items.CyanDye, "cyan_dye") },
                { (int)DyeMetadata.LightGrayDye, new DyeInfo(LangResources.Items.LightGrayDye, "light_gray_dye") },
                { (int)DyeMetadata.GrayDye, new DyeInfo(LangResources.Items.GrayDye, "gray_dye") },
                { (int)DyeMetadata.PinkDye, new DyeInfo(LangResources.Items.PinkDye, "pink_dye") },
                { (int)DyeMetadata.LimeDye, new DyeInfo(LangResources.Items.LimeDye, "lime_dye") },
                { (int)DyeMetadata.DandelionYellow, new DyeInfo(LangResources.Items.DandelionYellow, "dandelion_yellow") },
                { (int)DyeMetadata.LightBlueDye, new DyeInfo(LangResources.Items.LightBlueDye, "light_blue_dye") },
                { (int)DyeMetadata.MagentaDye, new DyeInfo(LangResources.Items.MagentaDye, "magenta_dye") },
                { (int)DyeMetadata.OrangeDye, new DyeInfo(LangResources.Items.OrangeDye, "orange_dye") },
                { (int)DyeMetadata.BoneMeal, new DyeInfo(LangResources.Items.BoneMeal, "bone_meal") }
            };
        }

        public override Rect GetFace(short metadata = 0)
        {
            // Indexes the dictionary directly, so metadata outside 0 to 15 throws
            // KeyNotFoundException instead of falling back.
            return ItemDyeInfos[metadata].Texture;
        }

        public override string GetName(short metadata = 0)
        {
            return ItemDyeInfos[metadata].Name;
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            foreach (var dyeInfo in ItemDyeInfos.Values)
            {
                dyeInfo.Texture = atlasResources.GetBlockTextureRect(dyeInfo.TextureName);
            }
        }

        public override int SubItemsCount
        {
            get { return ItemDyeInfos.Count; }
        }

        public override void UpdateLocalization()
        {
            foreach (var dyeInfo in ItemDyeInfos.Values)
            {
                dyeInfo.Name = LangResources.Get(dyeInfo.LocalizationKey, "Items");
            }
        }

        public override bool IsValidMetadata(short metaData)
        {
            // With 16 entries, metadata 0 through 15 pass and 16 fails.
            return metaData < SubItemsCount;
        }

        public override bool Use(ItemStack itemStack, Block.Block blockInHand, CardinalDirections side, Vector3i hitPosition, Vector3i position, IMap map, IBlockDataFactory blockDataFactory,
            IPlayerController playerController, IBlocksProcessService blocksProcessService, IBlockSet blockSet)
        {
            var hitPositionBlock = map.GetBlockData(hitPosition);
            // The chunk is needed both for the spawn chunk test and for the per-block info read
            // further down.
            var hitChunk = map.GetChunk(Chunk.ToChunkPosition(hitPosition));
            // Bone meal is chosen by item damage equal to 15; blocks in spawn chunks are excluded.
            if (itemStack.ItemDamage == (int)DyeMetadata.BoneMeal && FertilizableBlocks.Contains(hitPositionBlock.Id) && !hitChunk.IsSpawnChunk)
            {
                // Block 31 whose low four bits of Data are 0 returns true with no change: Data
                // 0x10 gives 0 and stops here, while 0x11 gives 1 and proceeds.
                if (hitPositionBlock.Id == 31 && (hitPositionBlock.Data & 0xF) == 0)
                {
                    return true;
                }
                // The message is built inside a lambda, so the concatenation runs only if the
                // logger invokes it.
                SLogger.Log(SLogger.LogComponents.Blocks, () => "Using Bone Meal on block " + hitPositionBlock.Id + " (" + (hitPositionBlock.Data & 0xF) + ")");
                blocksProcessService.ApplyItemToBlock(hitPosition, itemStack.ToPItem(), hitPositionBlock.ToTDL());
                return true;
            }
            // Reached by any dye that did not take the bone meal branch, including bone meal on a
            // block outside the fertilizable set.
            if (hitPositionBlock.Id == 118)
            {
                // Chunklets are indexed by Y shifted right by 4, so Y 37 selects chunklet 2, and
                // the info is found by the position local to that chunklet.
                var cauldronInfo = hitChunk.Chunklets[hitPosition.Y >> 4].CauldronsInfos[Chunklet.ToLocalPosition(hitPosition)];
                // Applies only when the stored info's Metadata is 0 and the block's own Metadata
                // is above 0; either way the use returns true.
                if (cauldronInfo.Metadata == 0 && hitPositionBlock.Metadata > 0)
                {
                    blocksProcessService.ApplyItemToBlock(hitPosition, itemStack.ToPItem(), hitPositionBlock.ToTDL());
                }
                return true;
            }
            // Returns false for every other target block.
            return false;
        }

        /// <summary>
        /// Mutable entry: Name and Texture are filled later, while the localization key and texture
        /// name are fixed.
        /// </summary>
        public class DyeInfo
        {
            public DyeInfo(string localizationKey, string textureName)
            {
                LocalizationKey = localizationKey;
                TextureName = textureName;
            }

            public string LocalizationKey { get; private set; }
            public string Name { get; set; }
            public Rect Texture { get; set; }
            public string TextureName { get; private set; }
        }
    }
}
