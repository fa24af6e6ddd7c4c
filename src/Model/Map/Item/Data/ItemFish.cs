/*
 * Four fish variants share one food item, keyed by metadata in ItemFishInfos; RegisterTexture and
 * UpdateLocalization fill each entry's Texture and Name before lookups are useful. Name and face
 * lookups fall back to the pufferfish entry for unknown metadata, and only the pufferfish counts
 * as an ingredient. Subclasses can replace the dictionary, and the count, validity and lookups
 * follow it.
 */
using System.Collections.Generic;
using Planet.Model.Atlas;
using UnityEngine;
using Planet.Enums;
using Planet.Tools;

namespace Planet.Model.Map.Item.Data
{
    public class ItemFish : ItemFood
    {
        public enum FishMetadata
        {
            RawFish = 0,
            RawSalmon = 1,
            Clownfish = 2,
            Pufferfish = 3
        }

        /// <summary>
        /// Key 3, used by GetFace and GetName when the requested metadata is missing.
        /// </summary>
        public const int DefaultFishMetadata = (int)FishMetadata.Pufferfish;

        public Dictionary<int, FishInfo> ItemFishInfos;

        /// <summary>
        /// Passes false for IsWolfFavoriteMeat.
        /// </summary>
        public ItemFish(short id) : base(id, false)
        {
            ItemFishInfos = new Dictionary<int, FishInfo>
            {
                { (int)FishMetadata.RawFish, new FishInfo(LangResources.Items.RawFish, "fish") },
                { (int)FishMetadata.RawSalmon, new FishInfo(LangResources.Items.RawSalmon, "salmon") },
                { (int)FishMetadata.Clownfish, new FishInfo(LangResources.Items.Clownfish, "clownfish") },
                {(int)FishMetadata.Pufferfish, new FishInfo(LangResources.Items.Pufferfish, "pufferfish") }
            };
        }

        public override bool IsIngredient(int metadata)
        {
            // Only metadata 3 returns true; 0, 1 and 2 return false.
            return metadata == (int)FishMetadata.Pufferfish;
        }

        public override int SubItemsCount
        {
            get { return ItemFishInfos.Count; }
        }

        public override Rect GetFace(short metadata = 0)
        {
            // Metadata 7 is absent, so it yields the pufferfish texture.
            return ItemFishInfos.ContainsKey(metadata) ? ItemFishInfos[metadata].Texture : ItemFishInfos[DefaultFishMetadata].Texture;
        }

        public override string GetName(short metadata = 0)
        {
            return ItemFishInfos.ContainsKey(metadata) ? ItemFishInfos[metadata].Name : ItemFishInfos[DefaultFishMetadata].Name;
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            foreach (var fishInfo in ItemFishInfos.Values)
            {
                fishInfo.Texture = atlasResources.GetBlockTextureRect(fishInfo.TextureName);
            }
        }

        public override void UpdateLocalization()
        {
            foreach (var fishInfo in ItemFishInfos.Values)
            {
                fishInfo.Name = LangResources.Get(fishInfo.LocalizationKey, "Items");
            }
        }

        public override bool IsValidMetadata(short metaData)
        {
            // The valid range follows the current count: 0 to 3 with the four default entries.
            return metaData < SubItemsCount;
        }

        /// <summary>
        /// Holds a fixed localization key and texture name plus the Name and Texture set by the
        /// refresh methods.
        /// </summary>
        public class FishInfo
        {
            public FishInfo(string localizationKey, string textureName)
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
