/*
 * Holds the game's atlases, materials and skin textures in one place. Each atlas is reached by its
 * own property, by block, or by atlas type. Texture rectangles are looked up by name. Player and
 * mob skin textures are fetched one at a time and freed as a group through their two unload
 * methods.
 */
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Model.Options;
using UnityEngine;

namespace Planet.Model.Atlas
{
    public interface IAtlasResources
    {
        Material BlockItemsMaterial { get; }
        Material TranslucentBlockItemsMaterial { get; }
        Material MoonPhaseMaterial { get; }

        IAtlas EatingParticlesAtlas { get; }
        IAtlas DamageAtlas { get; }
        IAtlas HandAtlas { get; }
        IAtlas BlockAtlas { get; }
        IAtlas ItemAtlas { get; }
        IAtlas Lava45Atlas { get; }
        IAtlas LavaAtlas { get; }
        IAtlas NGUIAtlas { get; }
        IAtlas ItemsNGUIAtlas { get; }
        IAtlas OpaqueAtlas { get; }
        IAtlas TranslucentAtlas { get; }
        IAtlas TransparentAtlas { get; }
        IAtlas Water45Atlas { get; }
        IAtlas WaterAtlas { get; }
        IAtlas FireAtlas { get; }

        /// <summary>
        /// Picks the atlas for the given block, for callers that hold a block rather than an atlas
        /// type.
        /// </summary>
        IAtlas GetAtlas(Block block);

        IAtlas ToolArmorAtlas { get; }
        IAtlas EnemyBlockHandAtlas { get; }
        IAtlas EnemyItemHandAtlas { get; }
        IAtlas Transparent2SideAtlas { get; }
        
        Rect GetBlockTextureRect(string name);
        Rect GetToolArmorTextureRect(string name);
        void SetTexturePack(TexturePack texturePack);
        Texture GetPlayerSkinTexture(string skinPackName, string name);
        void UnloadPlayerSkinTextures();
        Texture GetMobSkinTexture(string mobName, int skinIndex);
        void UnloadMobSkinTextures();

        /// <summary>
        /// When lod is omitted, it defaults to 0. The grayscale variant below takes no lod
        /// argument.
        /// </summary>
        Material GetMaterialByAtlasType(AtlasType atlasType, int lod = 0);
        Material GetGrayscaledMaterialsByAtlasType(AtlasType atlasType);
    }
}
