/*
 * A potion item whose subtypes are the keys of the dictionary returned by the overridable Info
 * property. Metadata selects an entry. GetName builds the name from the sheet named by
 * LocalizationSheetName plus the entry's suffix. GetFace reads textures that RegisterTexture loads
 * using TextureAndNamePrefix plus the entry's texture name. Subclasses reuse this flow by
 * overriding the prefix, the sheet and Info. Using the item on a block with id 118 hands the stack
 * to the block process service.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block;
using Planet.Service.Map;
using Planet.Tools.Extensions;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Item.Data
{
    public class ItemPotion : Item
    {
        /// <summary>
        /// The fallback rect that GetFace returns for metadata with no texture; it stays a default
        /// Rect until RegisterTexture runs.
        /// </summary>
        private Rect _missingTexture;
        private readonly Dictionary<int, Rect> _potionTextures = new Dictionary<int, Rect>();

        public ItemPotion(short id) : base(id)
        {
            // Replaces Item's stack size of 64, so each potion takes its own slot.
            MaxStackSize = 1;
        }
        
        protected virtual Dictionary<int, PotionInfo> Info
        {
            get
            {
                return PotionHelper.ItemPotionInfos;
            }
        }

        public virtual string LocalizationSheetName
        {
            get { return "Potions"; }
        }

        public override int SubItemsCount
        {
            get { return Info.Count; }
        }

        public virtual string TextureAndNamePrefix
        {
            get { return "potion_"; }
        }

        public override Rect GetFace(short metadata = 0)
        {
            // Before RegisterTexture runs, the map is empty and the fallback is a default Rect, so
            // every call returns a default Rect.
            return _potionTextures.ContainsKey(metadata) ? _potionTextures[metadata] : _missingTexture;
        }

        public override string GetName(short metadata = 0)
        {
            // Metadata with no entry gives the literal "unknown_item" instead of throwing.
            return Info.ContainsKey(metadata) ? Enums.LangResources.Get(PotionHelper.ItemPotionInfos[metadata].PotionType, LocalizationSheetName) + PotionHelper.ItemPotionInfos[metadata].Suffix : "unknown_item";
        }

        public virtual string GetTextureName(short metadata)
        {
            // For an entry whose PotionTexture is "x", this returns "potion_x"; subclasses change
            // the prefix.
            return IsValidMetadata(metadata) ? TextureAndNamePrefix + Info[metadata].PotionTexture : "unknown_item";
        }

        public override bool IsValidMetadata(short metaData)
        {
            return Info.ContainsKey(metaData);
        }

        public override bool Use(ItemStack itemStack, Block.Block blockInHand, CardinalDirections side, Vector3i hitPosition, Vector3i position,
            IMap map, IBlockDataFactory blockDataFactory,
            Controller.Entity.IPlayerController playerController, IBlocksProcessService blocksProcessService, IBlockSet blockSet)
        {
            BlockData blockData = map.GetBlockData(hitPosition);
            if (blockData.Id == 118)
            {
                blocksProcessService.ApplyItemToBlock(hitPosition, itemStack.ToPItem(), blockData.ToTDL());
                return true;
            }

            // On any other block the world is left as it is and the use is reported as not
            // handled.
            return false;
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            // Dictionary.Add throws ArgumentException on a duplicate key, so this must run only
            // once per instance.
            foreach (var potionInfo in Info)
            {
                _potionTextures.Add(potionInfo.Key,
                    atlasResources.GetBlockTextureRect(TextureAndNamePrefix + potionInfo.Value.PotionTexture));
            }
            _missingTexture = atlasResources.GetBlockTextureRect("unknown_item");
        }

        /// <summary>
        /// Left empty because GetName looks the name up on each call, so there is no cached Name to
        /// refresh.
        /// </summary>
        public override void UpdateLocalization()
        {
        }
    }
}
