/*
 * Dresses the armor window's player preview through PlayerBody. The constructor puts the default
 * shader on the head item and on every armor model. The three setters must be called before
 * WearArmor, SetItem, ShowWeapon or putting on a head item, because those use the atlas, tool
 * model factory and item builder. Armor is drawn by turning on the models for a type, then
 * texturing them from the tool and armor atlas by material name and tinting them. Head items and
 * hand items are meshes built from the item. Items listed in ToolCollection instead use a prebuilt
 * tool mesh.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Item;
using Planet.Model.Map.Item.Data;
using Planet.Tools.Extensions;
using Planet.View.Entity;
using Planet.View.Shared.PlayerIcon;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Game.Toolbox.ArmorWindow.Components
{
    public class ArmorPlayerIcon : PlayerIcon
    {
        private IAtlasResources _atlasResources;

        private IToolModelFactory _toolModelFactory;

        private IItemBuilder _itemBuilder;

        [Specify]
        private UISprite _background;

        public ArmorPlayerIcon(TestableGameObject obj, IPlayerBody playerBody)
            : base(obj, playerBody)
        {
            _defaultShader = Shader.Find("Custom/Unlit Colored texture");
            _blockShader = Shader.Find("Custom/Transparent 2side vert color");

            PlayerBody.PumpkinHead.Shader = _defaultShader;

            foreach (var kvp in PlayerBody.ArmorModels)
            {
                foreach (var armorModel in kvp.Value)
                {
                    armorModel.Shader = _defaultShader;
                }
            }
        }

        public void SetAtlasResources(IAtlasResources atlasResources)
        {
            _atlasResources = atlasResources;
        }

        public void SetToolModelFactory(IToolModelFactory toolModelFactory)
        {
            _toolModelFactory = toolModelFactory;
        }

        public void SetItemBuilder(IItemBuilder itemBuilder)
        {
            _itemBuilder = itemBuilder;
        }

        /// <summary>
        /// Pixel size of the background times local scale. It follows the shrink applied in the
        /// window's layout: 100x150 at scale 0.75 gives 75x112.5.
        /// </summary>
        public Vector2 Size
        {
            get
            {
                return new Vector2(_background.width * GetLocalScale().x, _background.height * GetLocalScale().y);
            }
        }

        private readonly Shader _defaultShader;

        private readonly Shader _blockShader;

        public void RemoveArmor(ArmorType armorType)
        {
            var armorModelsByType = PlayerBody.ArmorModels[armorType];

            for (int i = 0; i < armorModelsByType.Length; i++)
            {
                armorModelsByType[i].Obj.SetActive(false);
            }

            // Taking off the helmet also takes off a head item if one is shown. The item argument
            // is not read when removing.
            if (armorType == ArmorType.Helmet && PlayerBody.PumpkinHead.Obj.activeSelf)
            {
                RemoveHeadItem(default(Item));
            }
        }

        public void WearArmor(ArmorType armorType, ArmorMaterial.ArmorMaterialType armorMaterialType, int rgb)
        {
            var armorModelsByType = PlayerBody.ArmorModels[armorType];
            var textureRect = _atlasResources.GetToolArmorTextureRect(armorMaterialType.ToString());

            Color32 newColor;

            // An rgb of 0 means no tint. Any other value is unpacked by BlockColors.ExtractColor
            // and multiplied into each model's colour.
            if (rgb == 0)
            {
                newColor = Color.white;
            }
            else
            {
                newColor = BlockColors.ExtractColor(rgb);
            }

            for (int i = 0; i < armorModelsByType.Length; i++)
            {
                var armorModel = armorModelsByType[i];
                armorModel.Obj.SetActive(true);
                // Each armor model is put on this icon's layer, the same as the hand object.
                armorModel.Obj.layer = Obj.layer;
                armorModel.SetMaterial(textureRect);
                armorModel.SetColor(newColor);
            }
        }

        public void WearHeadItem(Item headItem, short metadata = 0)
        {
            // Any helmet models are hidden before the head mesh is put on.
            RemoveArmor(ArmorType.Helmet);
            PutOnHeadItem(true, headItem, metadata);
        }

        public void RemoveHeadItem(Item headItem)
        {
            PutOnHeadItem(false, headItem, metadata: 0);
        }

        public void SetWeapon(ItemStack itemStack)
        {
            // A null stack, or an item that is not in ToolCollection, hides the hand object.
            if (itemStack != null && ToolCollection.Types.ContainsKey(itemStack.Item.Id))
            {
                ShowWeapon(itemStack.Item);
            }
            else
            {
                DisableHandItem();
            }
        }

        /// <summary>
        /// Null hides the hand. A known tool uses ShowWeapon. Anything else gets a fresh mesh built
        /// from the item.
        /// </summary>
        public void SetItem(Item item, short metaData)
        {
            if (item == null)
                DisableHandItem();
            else if (ToolCollection.Types.ContainsKey(item.Id))
                ShowWeapon(item);
            else
            {
                var meshData = item.BuildTool(_itemBuilder, metaData);
                var mesh = new Mesh();
                meshData.ToMesh(mesh, PlayerBody.ToolRenderer);

                PlayerBody.ToolFilter.sharedMesh = mesh;
                PlayerBody.ToolGameObject.SetActive(true);
                if (!item.IsBlock)
                {
                    // Non-block items switch to the hand item atlas with the default shader.
                    // Blocks keep the renderer's material and only change its shader.
                    PlayerBody.ToolRenderer.material = _atlasResources.EnemyItemHandAtlas.Material;
                    PlayerBody.ToolRenderer.material.shader = _defaultShader;
                }
                else
                {
                    PlayerBody.ToolRenderer.material.shader = _blockShader;
                }
                // Flat blocks are turned to face sideways, nudged forward and scaled to 0.4. Other
                // items are turned slightly and scaled to 0.2.
                PlayerBody.ToolGameObject.transform.localRotation = item.BlockType == BlockType.Flat ? Quaternion.Euler(0f, -90, -45) : Quaternion.Euler(0, -15, 0);
                PlayerBody.ToolGameObject.transform.localPosition = item.BlockType == BlockType.Flat ? new Vector3(0, 0, 0.1f) : Vector3.zero;
                PlayerBody.ToolGameObject.transform.localScale = (item.BlockType == BlockType.Flat ? Vector3.one * 0.4f : Vector3.one * 0.2f);
                PlayerBody.ToolGameObject.layer = Obj.layer;
            }
        }

        private void PutOnHeadItem(bool isPutOn, Item headItem, short metadata = 0)
        {
            if (isPutOn)
            {
                // The head material is set only when putting an item on; removing goes straight to
                // PutOnItemHead(false).
                PlayerBody.PumpkinMaterial = _atlasResources.BlockItemsMaterial;
            }

            if (!isPutOn)
            {
                PlayerBody.PutOnItemHead(false);
                return;
            }

            // A null item passes default mesh data to PutOnItemHead.
            var meshData = headItem != null ? headItem.BuildTool(_itemBuilder, metadata) : default(IMeshData);

            PlayerBody.PutOnItemHead(true, meshData);
        }

        private void ShowWeapon(Item item)
        {
            // The hand is hidden first, so a ToolType.None entry leaves it hidden. Types[item.Id]
            // throws for an unlisted id, which is why SetWeapon and SetItem check ContainsKey
            // first.
            DisableHandItem();

            var toolType = ToolCollection.Types[item.Id];

            if (toolType.Equals(ToolType.None)) return;

            PlayerBody.ToolGameObject.SetActive(true);
            PlayerBody.ToolRenderer.material = _atlasResources.ToolArmorAtlas.Material;
            var textureRect = _atlasResources.GetToolArmorTextureRect(item.TextureName);
            PlayerBody.ToolFilter.mesh = _toolModelFactory[toolType];

            // Same rect-to-tiling mapping as ArmorModel.SetMaterial.
            PlayerBody.ToolRenderer.material.mainTextureOffset = new Vector2(textureRect.xMin, textureRect.yMin);
            PlayerBody.ToolRenderer.material.mainTextureScale = new Vector2(textureRect.width, textureRect.height);

            // The transform is reset to identity, undoing the offset and scale that SetItem gives
            // blocks.
            PlayerBody.ToolGameObject.transform.localRotation = Quaternion.Euler(0f, 0, 0);
            PlayerBody.ToolGameObject.transform.localPosition = Vector3.zero;
            PlayerBody.ToolGameObject.transform.localScale = Vector3.one;

            PlayerBody.ToolGameObject.layer = Obj.layer;
        }

        private void DisableHandItem()
        {
            PlayerBody.ToolGameObject.SetActive(false);
        }
    }
}
