/*
 * Gives one coal item two variants keyed by metadata, each with a localization key and texture
 * name. RegisterTexture and UpdateLocalization fill each entry's Texture and Name, so they must
 * run before GetFace or GetName return useful values; unknown metadata falls back to the
 * DefaultDyeMetadata entry.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Tools;
using UnityEngine;

namespace Planet.Model.Map.Item.Data
{
    public class ItemCoal : ItemRawMaterial
    {
        /// <summary>
        /// Fallback key for lookups; left at 0, so unknown metadata resolves to the first entry.
        /// </summary>
        public int DefaultDyeMetadata;

        public Dictionary<int, CoalInfo> ItemCoalInfos;

        public ItemCoal(short id) : base(id)
        {
            ItemCoalInfos = new Dictionary<int, CoalInfo>
            {
                { 0, new CoalInfo(LangResources.Items.Coal, "coal") },
                { 1, new CoalInfo(LangResources.Items.Charcoal, "unknown_item") }
            };
        }

        public override Rect GetFace(short metadata = 0)
        {
            // Metadata 5 is not a key, so this returns the texture of the DefaultDyeMetadata
            // entry.
            return ItemCoalInfos.ContainsKey(metadata) ? ItemCoalInfos[metadata].Texture : ItemCoalInfos[DefaultDyeMetadata].Texture;
        }

        public override string GetName(short metadata = 0)
        {
            return ItemCoalInfos.ContainsKey(metadata) ? ItemCoalInfos[metadata].Name : ItemCoalInfos[DefaultDyeMetadata].Name;
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            foreach (var coalInfo in ItemCoalInfos.Values)
            {
                coalInfo.Texture = atlasResources.GetBlockTextureRect(coalInfo.TextureName);
            }
        }

        public override void UpdateLocalization()
        {
            foreach (var coalInfo in ItemCoalInfos.Values)
            {
                coalInfo.Name = LangResources.Get(coalInfo.LocalizationKey, "Items");
            }
        }

        /// <summary>
        /// Name and Texture stay unset until localization and texture registration run; the key and
        /// texture name are fixed at construction.
        /// </summary>
        public class CoalInfo
        {
            public CoalInfo(string localizationKey, string textureName)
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
