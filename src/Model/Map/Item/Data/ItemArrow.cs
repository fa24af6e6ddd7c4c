/*
 * Arrow item whose sub-items are the potion variants in Info, keyed by metadata, with metadata 0
 * for the plain arrow. RegisterTexture looks textures up once and caches them by metadata, so
 * GetFace must be called after it and falls back to the missing-item texture for any other key.
 * Names and texture names are built from TextureAndNamePrefix and the potion entry. The virtual
 * members let subclasses swap the potion table, the prefix and the localization sheet. Use reacts
 * only to blocks with id 118.
 */
using System.Collections.Generic;
using Planet.Controller.Entity;
using Planet.Model.Atlas;
using Planet.Model.Map.Block;
using Planet.Service.Map;
using Planet.Enums;
using Planet.Tools.Extensions;
using UnityEngine;

namespace Planet.Model.Map.Item.Data
{
    public class ItemArrow : ItemTool
    {
        private Rect _missingTexture;
        /// <summary>
        /// Potion textures listed here get no arrow texture of their own, so their metadata falls
        /// back to the missing texture in GetFace.
        /// </summary>
        private readonly List<string> _dontHaveEffect = new List<string> { "water" };
        private readonly Dictionary<int, Rect> _arrowTextures = new Dictionary<int, Rect>();

        public ItemArrow(short id, ToolMaterial toolMaterial) : base(id, 1, toolMaterial)
        {
            // Arrows stack to 64.
            MaxStackSize = 64;
        }

        protected virtual Dictionary<int, PotionInfo> Info { get { return PotionHelper.ItemPotionInfos; } }

        public virtual string LocalizationSheetName
        {
            get { return "Items"; }
        }

        public override int SubItemsCount
        {
            // One sub-item per Info entry.
            get { return Info.Count; }
        }

        public virtual string TextureAndNamePrefix
        {
            get { return "arrow_"; }
        }

        public override bool HitEntity(ItemStack itemStack)
        {
            return false;
        }


        public override Vector3 HandViewItemCorrectionPosition
        {
            get { return new Vector3(0, 0.5f, 0); }
        }

        public override Vector3 HandViewItemCorrectionRotate
        {
            get
            {
                return new Vector3(0, 20, 30);
            }
        }

        public override Vector3 DroppableItemCorrectionRotate
        {
            get
            {
                return new Vector3(-60, -30, -90);
            }
        }

        public override bool OnBlockDestroyed(IMap map, ItemStack itemStack, byte id)
        {
            return false;
        }

        public override Vector3 DroppableItemScale
        {
            get { return new Vector3(0.4f, 0.4f, 0.4f); }
        }

        public override bool Use(ItemStack itemStack, Block.Block blockInHand, CardinalDirections side, 
            Tools.Map.Vector3i hitPosition, Tools.Map.Vector3i position, IMap map, IBlockDataFactory blockDataFactory, 
            IPlayerController playerController, IBlocksProcessService blocksProcessService, IBlockSet blockSet)
		{
            BlockData targetBlockData = map.GetBlockData(hitPosition);
            IChunk chunk = map.GetChunk(Chunk.ToChunkPosition(hitPosition));
            if (targetBlockData.Id == 118)
            {
                var chunklet = chunk.Chunklets[hitPosition.Y >> Chunklet.SIZE_Y_BITS];
                // Unlike leather armor, which needs metadata 0, this applies only when both the
                // CauldronsInfos entry and the block have metadata above 0; a null chunklet is
                // skipped.
                if (chunklet!=null && chunklet.CauldronsInfos[Chunklet.ToLocalPosition(hitPosition)].Metadata>0 && targetBlockData.Metadata>0)
                {
                    blocksProcessService.ApplyItemToBlock(hitPosition, itemStack.ToPItem(), targetBlockData.ToTDL());
                }
                // Any hit on id 118 counts as handled, whether or not anything was applied.
                return true;
            }
            return false;
        }

        public override Rect GetFace(short metadata = 0)
        {
		    // Before RegisterTexture runs, the cache is empty and _missingTexture is a default
		    // Rect.
		    return _arrowTextures.ContainsKey(metadata) ? _arrowTextures[metadata] : _missingTexture;
        }

        public override string GetName(short metadata = 0)
        {
            if (metadata == 0)
            {
                return LangResources.Get("ARROW", LocalizationSheetName);
            }
            // For a known potion the key is the uppercased prefix followed by the potion type,
            // such as "ARROW_" plus PotionType, and the entry's Suffix is appended; unknown
            // metadata yields "unknown_item".
            return Info.ContainsKey(metadata) ? LangResources.Get(TextureAndNamePrefix.ToUpper() + PotionHelper.ItemPotionInfos[metadata].PotionType, LocalizationSheetName) + PotionHelper.ItemPotionInfos[metadata].Suffix : "unknown_item";
        }

        public virtual string GetTextureName(short metadata)
        {
            // The default prefix "arrow_" is joined to the entry's PotionTexture; invalid metadata
            // gives "unknown_item".
            return IsValidMetadata(metadata) ? TextureAndNamePrefix + Info[metadata].PotionTexture : "unknown_item";
        }
        
        public override bool IsValidMetadata(short metaData)
        {
            return Info.ContainsKey(metaData);
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            foreach (KeyValuePair<int, PotionInfo> potion in Info)
            {
                if (!_dontHaveEffect.Contains(potion.Value.PotionTexture))
                {
                    // Dictionary.Add throws on a duplicate key, so this method must run only once
                    // for each instance.
                    _arrowTextures.Add(potion.Key, atlasResources.GetBlockTextureRect(TextureAndNamePrefix + potion.Value.PotionTexture));
                }
            }
            // With the default prefix, the plain arrow's texture is "arrow_arrow", stored under
            // metadata 0.
            _arrowTextures.Add(0, atlasResources.GetBlockTextureRect(TextureAndNamePrefix+"arrow"));
            _missingTexture = atlasResources.GetBlockTextureRect("unknown_item");
        }
    }
}
