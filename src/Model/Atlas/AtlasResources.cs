using System;
using System.Collections.Generic;
using System.Globalization;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Model.Options;
using UnityEngine;

namespace Planet.Model.Atlas
{
    /// <summary>
    /// Loads the shared materials once and builds the atlases from them. The block and item
    /// textures come from the current texture pack; the regions inside them are read from one
    /// layout per atlas that every pack shares, so a block keeps its region when the pack changes.
    /// </summary>
    public class AtlasResources : IAtlasResources
    {
        private const string MaterialsPath = "Materials/";
        private const string AtlasesPath = "Atlases/";
        private const string MissingBlockTexture = "missing_block";

        /// <summary>
        /// Chunk atlases carry one material per level of detail; farther chunklets take the later
        /// ones and everything beyond the last takes the last.
        /// </summary>
        private const int LodCount = 3;

        private readonly IAtlasFactory _atlasFactory;
        private readonly Dictionary<AtlasType, IAtlas> _chunkAtlases = new Dictionary<AtlasType, IAtlas>();
        private readonly Dictionary<AtlasType, Material> _grayscaledMaterials = new Dictionary<AtlasType, Material>();
        private readonly Dictionary<string, Rect> _blockTextureRects;
        private readonly Dictionary<string, Rect> _toolArmorTextureRects;
        private readonly Dictionary<string, Texture> _playerSkinTextures = new Dictionary<string, Texture>();
        private readonly Dictionary<string, Texture> _mobSkinTextures = new Dictionary<string, Texture>();

        public AtlasResources(IAtlasFactory atlasFactory)
        {
            _atlasFactory = atlasFactory;

            BlockItemsMaterial = LoadMaterial("BlockItems");
            TranslucentBlockItemsMaterial = LoadMaterial("TranslucentBlockItems");
            MoonPhaseMaterial = LoadMaterial("MoonPhase");

            OpaqueAtlas = CreateChunkAtlas(AtlasType.Opaque);
            TransparentAtlas = CreateChunkAtlas(AtlasType.Transparent);
            TranslucentAtlas = CreateChunkAtlas(AtlasType.Translucent);
            WaterAtlas = CreateChunkAtlas(AtlasType.Water);
            Water45Atlas = CreateChunkAtlas(AtlasType.DiagonalWater);
            LavaAtlas = CreateChunkAtlas(AtlasType.Lava);
            Lava45Atlas = CreateChunkAtlas(AtlasType.DiagonalLava);
            Transparent2SideAtlas = CreateChunkAtlas(AtlasType.Transparent2Side);
            FireAtlas = CreateChunkAtlas(AtlasType.FireAtlas);

            EatingParticlesAtlas = CreateAtlas("EatingParticles");
            DamageAtlas = CreateAtlas("Damage");
            HandAtlas = CreateAtlas("Hand");
            ItemAtlas = CreateAtlas("Items");
            NGUIAtlas = CreateAtlas("BlocksNGUI");
            ItemsNGUIAtlas = CreateAtlas("ItemsNGUI");
            ToolArmorAtlas = CreateAtlas("ToolArmor");
            EnemyBlockHandAtlas = CreateAtlas("EnemyBlockHand");
            EnemyItemHandAtlas = CreateAtlas("EnemyItemHand");

            _blockTextureRects = LoadLayout("Blocks");
            _toolArmorTextureRects = LoadLayout("ToolArmor");

            SetTexturePack(TexturePack.Default);
        }

        public Material BlockItemsMaterial { get; private set; }
        public Material TranslucentBlockItemsMaterial { get; private set; }
        public Material MoonPhaseMaterial { get; private set; }

        public IAtlas EatingParticlesAtlas { get; private set; }
        public IAtlas DamageAtlas { get; private set; }
        public IAtlas HandAtlas { get; private set; }
        public IAtlas BlockAtlas { get { return OpaqueAtlas; } }
        public IAtlas ItemAtlas { get; private set; }
        public IAtlas Lava45Atlas { get; private set; }
        public IAtlas LavaAtlas { get; private set; }
        public IAtlas NGUIAtlas { get; private set; }
        public IAtlas ItemsNGUIAtlas { get; private set; }
        public IAtlas OpaqueAtlas { get; private set; }
        public IAtlas TranslucentAtlas { get; private set; }
        public IAtlas TransparentAtlas { get; private set; }
        public IAtlas Water45Atlas { get; private set; }
        public IAtlas WaterAtlas { get; private set; }
        public IAtlas FireAtlas { get; private set; }
        public IAtlas ToolArmorAtlas { get; private set; }
        public IAtlas EnemyBlockHandAtlas { get; private set; }
        public IAtlas EnemyItemHandAtlas { get; private set; }
        public IAtlas Transparent2SideAtlas { get; private set; }

        /// <summary>
        /// Water is drawn translucent, fire from its own animated atlas, blocks with see-through
        /// texels from the transparent atlas and the rest from the opaque one.
        /// </summary>
        public IAtlas GetAtlas(Block block)
        {
            if (block.IsTranslucent)
                return TranslucentAtlas;
            if (block.Id == BlockFactory.FireId)
                return FireAtlas;
            if (block.IsTransparentTexture)
                return TransparentAtlas;
            return OpaqueAtlas;
        }

        /// <summary>
        /// A name the layout does not hold gets the region of the missing-block texture.
        /// </summary>
        public Rect GetBlockTextureRect(string name)
        {
            Rect rect;
            if (_blockTextureRects.TryGetValue(name, out rect))
                return rect;
            _blockTextureRects.TryGetValue(MissingBlockTexture, out rect);
            return rect;
        }

        public Rect GetToolArmorTextureRect(string name)
        {
            Rect rect;
            _toolArmorTextureRects.TryGetValue(name, out rect);
            return rect;
        }

        /// <summary>
        /// The block texture of the pack goes on every atlas and material that draws blocks, the
        /// item texture on those that draw items, grayscale variants included.
        /// </summary>
        public void SetTexturePack(TexturePack texturePack)
        {
            var blocks = Resources.Load<Texture2D>(AtlasesPath + texturePack + "/Blocks");
            var items = Resources.Load<Texture2D>(AtlasesPath + texturePack + "/Items");

            foreach (var atlas in new[] {OpaqueAtlas, TransparentAtlas, TranslucentAtlas, Transparent2SideAtlas, NGUIAtlas, EnemyBlockHandAtlas})
                atlas.Texture = blocks;
            foreach (var atlas in new[] {ItemAtlas, ItemsNGUIAtlas, EnemyItemHandAtlas, EatingParticlesAtlas})
                atlas.Texture = items;
            BlockItemsMaterial.mainTexture = blocks;
            TranslucentBlockItemsMaterial.mainTexture = blocks;

            foreach (var atlasType in new[] {AtlasType.Opaque, AtlasType.Transparent, AtlasType.Translucent, AtlasType.Transparent2Side})
                _grayscaledMaterials[atlasType].mainTexture = blocks;
        }

        /// <summary>
        /// Each skin is loaded once and kept until UnloadPlayerSkinTextures.
        /// </summary>
        public Texture GetPlayerSkinTexture(string skinPackName, string name)
        {
            return GetTexture(_playerSkinTextures, "Skins/" + skinPackName + "/" + name);
        }

        public void UnloadPlayerSkinTextures()
        {
            _playerSkinTextures.Clear();
            Resources.UnloadUnusedAssets();
        }

        public Texture GetMobSkinTexture(string mobName, int skinIndex)
        {
            return GetTexture(_mobSkinTextures, "Skins/Mobs/" + mobName + "/" + skinIndex);
        }

        public void UnloadMobSkinTextures()
        {
            _mobSkinTextures.Clear();
            Resources.UnloadUnusedAssets();
        }

        public Material GetMaterialByAtlasType(AtlasType atlasType, int lod = 0)
        {
            var atlas = _chunkAtlases[atlasType];
            return atlas[Math.Min(lod, atlas.MaterialCount - 1)];
        }

        public Material GetGrayscaledMaterialsByAtlasType(AtlasType atlasType)
        {
            return _grayscaledMaterials[atlasType];
        }

        private static Material LoadMaterial(string name)
        {
            return Resources.Load<Material>(MaterialsPath + name);
        }

        private IAtlas CreateAtlas(string name)
        {
            return _atlasFactory.CreateAtlas(AtlasType.None, LoadMaterial(name));
        }

        /// <summary>
        /// The materials of a chunk atlas are named after its type: "Opaque", "OpaqueLod1", ...,
        /// and "OpaqueGrayscale" for the chunks the player may not build on.
        /// </summary>
        private IAtlas CreateChunkAtlas(AtlasType atlasType)
        {
            var materials = new Material[LodCount];
            materials[0] = LoadMaterial(atlasType.ToString());
            for (var lod = 1; lod < LodCount; lod++)
                materials[lod] = LoadMaterial(atlasType + "Lod" + lod);

            var atlas = _atlasFactory.CreateAtlas(atlasType, materials);
            _chunkAtlases[atlasType] = atlas;
            _grayscaledMaterials[atlasType] = LoadMaterial(atlasType + "Grayscale");
            return atlas;
        }

        /// <summary>
        /// A layout is text with one region a line: the texture name, then x, y, width and height
        /// in texture coordinates (0 to 1), separated by spaces. No layout gives no regions.
        /// </summary>
        private static Dictionary<string, Rect> LoadLayout(string name)
        {
            var rects = new Dictionary<string, Rect>();
            var layout = Resources.Load<TextAsset>(AtlasesPath + name);
            if (layout == null)
                return rects;

            foreach (var line in layout.text.Split(new[] {'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = line.Split(new[] {' ', '\t'}, StringSplitOptions.RemoveEmptyEntries);
                rects[parts[0]] = new Rect(
                    float.Parse(parts[1], CultureInfo.InvariantCulture),
                    float.Parse(parts[2], CultureInfo.InvariantCulture),
                    float.Parse(parts[3], CultureInfo.InvariantCulture),
                    float.Parse(parts[4], CultureInfo.InvariantCulture));
            }
            return rects;
        }

        private static Texture GetTexture(Dictionary<string, Texture> cache, string path)
        {
            Texture texture;
            if (!cache.TryGetValue(path, out texture))
            {
                texture = Resources.Load<Texture2D>(path);
                cache[path] = texture;
            }
            return texture;
        }
    }
}
