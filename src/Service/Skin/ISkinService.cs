/*
 * Resolves skins and skin packs from exchange store items, passed in through Initialize. It maps
 * skin ids to textures, packs and sprite names, and maps between skin ids and genders in both
 * directions. UnloadSkinTextures pairs with GetSkinTextureBySkinId.
 */
using Planet.Enums;
using Planet.Model.Store;
using System.Collections.Generic;
using UnityEngine;

namespace Planet.Service.Skin
{
    public interface ISkinService
    {
        /// <summary>
        /// Each long key maps to a list of items, while SkinsPacks maps each key to one item.
        /// </summary>
        Dictionary<long, List<IExchangeStoreItem>> Skins { get; }

        Dictionary<long, IExchangeStoreItem> SkinsPacks { get; }

        IExchangeStoreItem GetSkinById(long value);

        Texture GetSkinTextureBySkinId(long skinId);

        IExchangeStoreItem GetSkinPackBySkinId(long skinId);

        void Initialize(List<IExchangeStoreItem> exchangeStoreItems);

        List<IExchangeStoreItem> GetSkinsBySkinPackId(long skinPackId);

        string GetSkinPackSpriteNameBySkinId(long skinId);

        long GetSkinIdByGender(Gender gender);

        Gender GetSkinGenderById(long id);

        void UnloadSkinTextures();
    }
}
