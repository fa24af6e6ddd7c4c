/*
 * Indexes store items into skin packs and skins and answers lookups by id: a skin's pack, texture,
 * sprite path and gender, plus a random skin id for a gender. Initialize must run first. It fills
 * three dictionaries (packs by id, skins by id, and skins grouped by parent pack id) and sets the
 * flag that the lookups check. Before that, several lookups log an error and fall back to pack
 * Default and skin Red. Gender comes only from matching a skin's lowercased Name against fixed
 * name lists.
 */
using System.Collections.Generic;
using System.Linq;
using Planet.Enums;
using Planet.Enums.Store;
using Planet.Model.Atlas;
using Planet.Model.Store;
using Planet.Tools;
using UnityEngine;

namespace Planet.Service.Skin
{
    internal class SkinService : ISkinService
    {
        /// <summary>
        /// Pack key used for the fallback texture and sprite path, always paired with skin key Red.
        /// </summary>
        private const string DefaultName = "Default";
        private readonly IAtlasResources _atlasResources;

        /// <summary>
        /// Names are lowercase because they are compared with Name.ToLower(). The NotSpecified list
        /// is read only by GetSkinIdByGender, never by GetSkinGenderById.
        /// </summary>
        private readonly Dictionary<Gender, List<string>> _genderSkinsDictionary =
            new Dictionary<Gender, List<string>>
            {
                {
                    Gender.NotSpecified, new List<string>
                    {
                        "bee",
                        "zombie"
                    }
                },
                {
                    Gender.Male, new List<string>
                    {
                        "red",
                        "sensei",
                        "military",
                        "pirate",
                        "cop",
                        "eagle eye",
                        "thunder",
                        "robo",
                        "tux",
                        "king",
                        "vampire"
                    }
                },
                {
                    Gender.Female, new List<string>
                    {
                        "emily",
                        "diana",
                        "jessica",
                        "victoria",
                        "rachel",
                        "jennifer",
                        "lily",
                        "mary",
                        "caroline",
                        "vanessa",
                        "queen"
                    }
                }
            };

        private readonly Dictionary<long, IExchangeStoreItem> _skinPacksDictionary =
            new Dictionary<long, IExchangeStoreItem>();

        private readonly Dictionary<long, IExchangeStoreItem> _skinsDictionary =
            new Dictionary<long, IExchangeStoreItem>();

        /// <summary>
        /// Skins grouped by ParentId, the id of their pack; a list exists only for packs with at
        /// least one skin.
        /// </summary>
        private readonly Dictionary<long, List<IExchangeStoreItem>> _skinsInSkinPack =
            new Dictionary<long, List<IExchangeStoreItem>>();

        /// <summary>
        /// Set by Initialize; until then, lookups log an error and fall back.
        /// </summary>
        private bool _initialized;

        public SkinService(IAtlasResources atlasResources) => _atlasResources = atlasResources;

        public Dictionary<long, List<IExchangeStoreItem>> Skins
        {
            get
            {
                // Logs but still returns the dictionary, which is empty before Initialize.
                if (!_initialized)
                {
                    SLogger.LogError(SLogger.LogComponents.Store, "SkinService wasn't initialized");
                }

                return _skinsInSkinPack;
            }
        }

        public Dictionary<long, IExchangeStoreItem> SkinsPacks
        {
            get
            {
                if (!_initialized)
                {
                    SLogger.LogError(SLogger.LogComponents.Store, "SkinService wasn't initialized");
                }

                return _skinPacksDictionary;
            }
        }

        public Gender GetSkinGenderById(long id)
        {
            // Unknown ids resolve through GetSkinById's fallback first. Male is checked before
            // Female, and any unmatched name, including bee and zombie, yields NotSpecified.
            var skinName = GetSkinById(id).Name.ToLower();

            if (_genderSkinsDictionary[Gender.Male].Contains(skinName))
            {
                return Gender.Male;
            }

            return _genderSkinsDictionary[Gender.Female].Contains(skinName)
                ? Gender.Female
                : Gender.NotSpecified;
        }

        public IExchangeStoreItem GetSkinById(long id)
        {
            IExchangeStoreItem skin;

            if (_initialized)
            {
                // Scans the values by Id instead of looking up the key, so it costs one pass over
                // all skins.
                skin = _skinsDictionary.Values.FirstOrDefault(s => s.Id == id);

                if (skin == null)
                {
                    SLogger.LogWarning(SLogger.LogComponents.Store, () => "Invalid SkinId. Can't find skin with such Id");
                    // The fallback is whichever entry the dictionary enumerates first; with no
                    // skins loaded, First throws InvalidOperationException.
                    skin = _skinsDictionary.First().Value;
                }
            }
            else
            {
                SLogger.LogError(SLogger.LogComponents.Store, "SkinService wasn't initialized");
                // Without data, this returns a new DefaultExchangeStoreItem with id 1, the text
                // Red, and type Skin.
                skin = new DefaultExchangeStoreItem(1, "Red", "Red", -1, ClientExchangeType.Skin);
            }

            return skin;
        }

        public Texture GetSkinTextureBySkinId(long skinId)
        {
            if (_initialized)
            {
                if (_skinsDictionary.ContainsKey(skinId))
                {
                    var skin = _skinsDictionary[skinId];
                    // The texture is found by the parent pack's Key plus the skin's Key. The pack
                    // must be in _skinPacksDictionary, or the indexer throws KeyNotFoundException.
                    return _atlasResources.GetPlayerSkinTexture(_skinPacksDictionary[skin.ParentId].Key,
                        skin.Key);
                }

                SLogger.LogError(SLogger.LogComponents.Store,
                    $"Missing skin in skins collection - id: {skinId}");
            }
            else
            {
                SLogger.LogError(SLogger.LogComponents.Store, "SkinService wasn't initialized");
            }

            // Reached for unknown ids and before Initialize.
            return _atlasResources.GetPlayerSkinTexture(DefaultName, "Red");
        }

        public void UnloadSkinTextures() => _atlasResources.UnloadPlayerSkinTextures();

        public IExchangeStoreItem GetSkinPackBySkinId(long skinId)
        {
            IExchangeStoreItem skinPack = null;

            if (_initialized)
            {
                // Searches the grouped lists rather than _skinsDictionary; after Initialize, both
                // hold the same skins.
                var skin = _skinsInSkinPack.Values.SelectMany(l => l).FirstOrDefault(i => i.Id == skinId);

                if (skin == null)
                {
                    SLogger.LogError(SLogger.LogComponents.Store,
                        $"Invalid SkinId. Can't find skin with such Id: {skinId}");
                    skinPack = _skinPacksDictionary.Values.First();
                }
                else
                {
                    skinPack = _skinPacksDictionary[skin.ParentId];
                }
            }
            else
            {
                // Returns null before Initialize, unlike the lookups that fall back to a default.
                SLogger.LogError(SLogger.LogComponents.Store, "SkinService wasn't initialized");
            }

            return skinPack;
        }

        public string GetSkinPackSpriteNameBySkinId(long skinId)
        {
            var skinPackName = DefaultName;
            var skinName = "Red";

            if (_initialized)
            {
                if (_skinsDictionary.ContainsKey(skinId))
                {
                    var skin = _skinsDictionary[skinId];
                    skinName = skin.Key;
                    skinPackName = _skinPacksDictionary[skin.ParentId].Key;
                }
                else
                {
                    SLogger.LogError(SLogger.LogComponents.Store,
                        $"Missing skin in skins collection - id: {skinId}");
                }
            }
            else
            {
                SLogger.LogError(SLogger.LogComponents.Store, "SkinService wasn't initialized");
            }

            // A skin with Key x in a pack with Key y gives "y/x"; the fallback gives
            // "Default/Red".
            return $"{skinPackName}/{skinName}";
        }

        /// <summary>
        /// Throws KeyNotFoundException for a pack id that has no skins, and does not check the
        /// initialized flag.
        /// </summary>
        public List<IExchangeStoreItem> GetSkinsBySkinPackId(long skinPackId) => _skinsInSkinPack[skinPackId];

        public void Initialize(List<IExchangeStoreItem> exchangeStoreItems)
        {
            // Re-initializing replaces all data instead of merging it.
            if (_initialized)
            {
                _skinPacksDictionary.Clear();
                _skinsDictionary.Clear();
                _skinsInSkinPack.Clear();
            }

            // Set before filling, so the flag is true even when the list is empty.
            _initialized = true;

            foreach (var item in exchangeStoreItems)
            {
                // Items of any other type are ignored.
                switch (item.Type)
                {
                    case ClientExchangeType.SkinPack:
                        // A repeated pack id is logged and skipped, so the first item with that id
                        // is kept.
                        if (_skinPacksDictionary.ContainsKey(item.Id))
                        {
                            SLogger.LogError(SLogger.LogComponents.Store,
                                "Duplicate Skin Pack Id! This shouldn't happen ©");
                        }
                        else
                        {
                            _skinPacksDictionary.Add(item.Id, item);
                        }

                        break;
                    case ClientExchangeType.Skin:
                        // A skin's group is created even if its pack never appears in the list.
                        if (!_skinsInSkinPack.ContainsKey(item.ParentId))
                        {
                            _skinsInSkinPack.Add(item.ParentId, new List<IExchangeStoreItem>());
                        }

                        _skinsInSkinPack[item.ParentId].Add(item);
                        // Skin ids must be unique: Dictionary.Add throws ArgumentException on a
                        // repeat, after the item has already joined its pack's list.
                        _skinsDictionary.Add(item.Id, item);
                        break;
                }
            }
        }

        public long GetSkinIdByGender(Gender gender)
        {
            // The gender must be one of the three keys, or the indexer throws.
            var name = Planet.Tools.Tools.GetRandomItem(_genderSkinsDictionary[gender]);

            // Returns the id of the first skin whose lowercased Name equals the picked name, or 0
            // when none matches or no skins are loaded.
            return _skinsDictionary
                .Where(item => item.Value.Name.ToLower() == name)
                .Select(item => item.Key)
                .FirstOrDefault();
        }
    }
}
