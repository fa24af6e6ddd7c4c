/*
 * A splash variant of the potion item. It shares the potion info dictionary but uses the "splash_"
 * texture prefix and the "Splashes" localization sheet. It keeps its own texture map and fallback
 * rect, which its RegisterTexture fills and its GetFace reads, so the base class's texture fields
 * stay empty. Using it on a block with id 118 passes the stack to the block process service.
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
    public class ItemSplash : ItemPotion
    {
        private Rect _missingTexture;
        /// <summary>
        /// Keyed by potion info key and filled once by RegisterTexture.
        /// </summary>
        private Dictionary<int, Rect> _splashTextures = new Dictionary<int, Rect>();

        public ItemSplash(short id) : base(id)
        {
        }
        
        protected override Dictionary<int, PotionInfo> Info
        {
            get
            {
                return PotionHelper.ItemPotionInfos;
            }
        }

        public override string TextureAndNamePrefix
        {
            get { return "splash_"; }
        }

        public override string LocalizationSheetName
        {
            get { return "Splashes"; }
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
            // Any other block is left unchanged, but the use is still reported as handled, unlike
            // ItemPotion, which returns false.
            return true;
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {

            // Uses Dictionary.Add, so a second call on the same instance throws on the first
            // duplicate key.
            foreach (var potionInfo in Info)
            {
                _splashTextures.Add(potionInfo.Key,
                    atlasResources.GetBlockTextureRect(TextureAndNamePrefix + potionInfo.Value.PotionTexture));
            }

            _missingTexture = atlasResources.GetBlockTextureRect("unknown_item");
        }

        public override Rect GetFace(short metadata = 0)
        {
            // Metadata with no entry, or any metadata before RegisterTexture runs, gives the
            // fallback rect.
            return _splashTextures.ContainsKey(metadata) ? _splashTextures[metadata] : _missingTexture;
        }
    }
}
