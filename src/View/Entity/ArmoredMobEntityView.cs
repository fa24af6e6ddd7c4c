/*
 * Adds worn armor and head items to an armed mob view. UpdateInventory copies the four armor slots
 * that follow the hand item. WearArmor runs whenever equipment is enabled and walks those slots in
 * order, showing or hiding the matching group of armor models with a texture region chosen by the
 * armor's material. Two head item ids are shown as a separate head mesh instead of helmet armor.
 * The armor groups are registered in Initialize and read by highlighting, tinting and
 * DisableEquipment, which hides them all when its armor flag is set.
 */
using System.Collections.Generic;
using System.Linq;
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Audio;
using Planet.Model.Entity;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Item;
using Planet.Model.Map.Item.Data;
using Planet.Model.Options;
using Planet.Service.Tools;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.View.Game.Toolbox.ArmorWindow.Components;
using protocol;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Entity
{
    public abstract class ArmoredMobEntityView : ArmedMobEntityView, IArmoredMobEntityView
    {
        #region Constants
        /// <summary>
        /// Head item ids worn as a block mesh on the head object rather than as helmet armor.
        /// </summary>
        private const int PumpkinItemId = 86;
        private const int SkullItemId = 397;
        #endregion

        #region Properties
        /// <summary>
        /// Armor pieces supplied by each concrete view; InitializeArmor groups them by ArmorType.
        /// </summary>
        protected abstract ArmorModel ChestPlate { get; }
        protected abstract ArmorModel Helmet { get; }
        protected abstract ArmorModel LArm { get; }
        protected abstract ArmorModel LBoot { get; }
        protected abstract ArmorModel LLeggings { get; }
        /// <summary>
        /// Filter, model and renderer that show the head item mesh.
        /// </summary>
        protected abstract MeshFilter PumpkinFilter { get; }
        protected abstract ArmorModel PumpkinHead { get; }
        protected abstract MeshRenderer PumpkinRenderer { get; }
        protected abstract ArmorModel RArm { get; }
        protected abstract ArmorModel RBoot { get; }
        protected abstract ArmorModel RLeggings { get; }
        #endregion

        #region Fields
        /// <summary>
        /// True when at least one armor slot held an item at the last WearArmor call;
        /// InitArmorLight runs only then.
        /// </summary>
        private bool _armored;

        /// <summary>
        /// Keyed by ArmorType; an inventory slot index is cast to ArmorType to find its group, so
        /// the registered keys must cover each slot value.
        /// </summary>
        private readonly Dictionary<ArmorType, ArmorModel[]> _armorModels;
        /// <summary>
        /// The four armor items, in inventory order after the hand slot.
        /// </summary>
        private readonly List<pItem> _armorInventory = new List<pItem>();
        /// <summary>
        /// Id passed back to PutOnHeadItem when the head item is hidden; set when a head mesh is
        /// first built.
        /// </summary>
        private int _lastHeadItem;

		#endregion

        #region Constructors

        protected ArmoredMobEntityView(TestableGameObject obj, IMobEntity modelEntity, IToolsService toolsService,
            IUnityEventService eventService, IItemSet itemSet, IAtlasResources atlasResources, IToolModelFactory toolModelFactory,
            IItemBuilder itemBuilder, IAudio audio, IOptions options)
            : base(obj, modelEntity, toolsService, eventService, itemSet, atlasResources, toolModelFactory, itemBuilder, audio, options)
        {
            _armorModels = new Dictionary<ArmorType, ArmorModel[]>();
        }
        #endregion

        #region Methods
        public override void Initialize(long id, pMapPosition mapPosition, pMapEntity mapEntity)
        {
            // Registers the armor groups before base initialization; Dictionary.Add would throw if
            // the same instance were initialized twice.
            InitializeArmor();

            base.Initialize(id, mapPosition, mapEntity);
        }

        public override void SetHighlight(bool state, float size)
        {
            base.SetHighlight(state, size);

            if (_armorInventory.Count == 0)
            {
                return;
            }

            for (var i = 0; i < _armorInventory.Count; i++)
            {
                if (_armorInventory[i].type != 0)
                {
                    var armorModels = _armorModels[(ArmorType)i];
                    for (var j = 0; j < armorModels.Length; j++)
                    {
                        // Only groups of occupied slots get the outline or default shader and a
                        // red outline color.
                        armorModels[j].Shader = state ? OutlineShader : DefaultShader;
                        armorModels[j].SetOutlineColor(Color.red);
                    }
                }
            }
        }

        protected override void UpdateInventory(List<pItemStack> items)
        {
            // Expects exactly five stacks, the hand item at index 0 and four armor slots; any
            // other count is logged and the whole update, hand item included, is skipped.
            if (items.Count != 5)
            {
                SLogger.LogError("Mob inventory should contain 5 items! But contains " + items.Count);
                return;
            }

            // Rebuilt each time so the list always holds just the latest four slots.
            _armorInventory.Clear();

            for (var i = 1; i < items.Count; i++)
            {
                _armorInventory.Add(items[i].item);
            }

            // The base stores the hand item and, when enabled, calls EnableEquipment, which wears
            // the armor stored above.
            base.UpdateInventory(items);
        }

        private void InitializeArmor()
        {
            _armorModels.Add(ArmorType.Helmet, new[]
            {
              Helmet
            });

            _armorModels.Add(ArmorType.ChestPlate, new[]
            {
              ChestPlate,
              LArm,
              RArm,
            });

            _armorModels.Add(ArmorType.Leggins, new[]
            {
              LLeggings,
              RLeggings,
            });

            _armorModels.Add(ArmorType.Boots, new[]
            {
              LBoot,
              RBoot,
            });
        }

        /// <summary>
        /// Sets visibility and texture for one slot: head item ids show the head mesh and hide the
        /// slot group, an empty helmet slot also hides the head mesh, and any other id shows the
        /// group when renderers are enabled.
        /// </summary>
        private void ChangeArmor(ArmorType armorType, int armorId, bool renderersEnabled, short metadata)
        {
            var armorTextureRect = Rect.zero;
            var armored = false;
            // The target group starts as the slot type and is replaced by the armor's own type
            // when the id resolves to an ItemArmor.
            var armor = armorType;

            if (armorId == PumpkinItemId)
            {
                PutOnHeadItem(renderersEnabled, PumpkinItemId);
            }
            else if (armorId == SkullItemId)
            {
                PutOnHeadItem(renderersEnabled, SkullItemId, metadata);
            }
            else if (armorId == 0)
            {
                if (armor == ArmorType.Helmet)
                {
                    PutOnHeadItem(false, _lastHeadItem);
                }
            }
            else
            {
                armored = renderersEnabled;

                var item = ItemSet[armorId] as ItemArmor;
                if (item == null)
                {
                    // Ids that are not armor items get the Unknown material texture.
                    armorTextureRect = AtlasResources.GetToolArmorTextureRect(ArmorMaterial.ArmorMaterialType.Unknown.ToString());
                }
                else
                {
                    armorTextureRect = AtlasResources.GetToolArmorTextureRect(item.Material.Type.ToString());
                    armor = item.Type;
                }

                // Wearing a real helmet hides any head item.
                if (armor == ArmorType.Helmet)
                {
                    PutOnHeadItem(false, _lastHeadItem);
                }

            }

            // For example, a head item id leaves armored false and the rect zero, so the slot's
            // group is hidden.
            var armorModels = _armorModels[armor];
            for (var i = 0; i < armorModels.Length; i++)
            {
                armorModels[i].Obj.SetActive(armored);
                armorModels[i].SetMaterial(armorTextureRect);
            }
        }

        protected override void DisableEquipment(bool weapon = true, bool armor = true)
        {
            // The base hides the weapon when asked; armor work follows only when the armor flag is
            // set.
            base.DisableEquipment(weapon, armor);

            if (!armor)
            {
                return;
            }

            // The head mesh is hidden as well if it is showing.
            if (PumpkinHead.Obj.activeSelf)
            {
                PutOnHeadItem(false, _lastHeadItem);
            }
            
            foreach (var armorEntry in _armorModels)
            {
                var armorModel = armorEntry.Value;
                foreach (var piece in armorModel)
                {
                    piece.Obj.SetActive(false);
                }
            }
        }

        protected override void EnableEquipment()
        {
            // Armor is put on before the weapon is rebuilt.
            WearArmor(true);

            base.EnableEquipment();
        }

        private void WearArmor(bool renderersEnabled)
        {
            if (_armorInventory.Count == 0)
            {
                return;
            }

            _armored = false;

            for (var i = 0; i < _armorInventory.Count; i++)
            {
                if (_armorInventory[i].type != 0)
                {
                    _armored = true;
                }

                // The slot index doubles as ArmorType; empty slots are processed too, so their
                // groups get hidden.
                ChangeArmor((ArmorType)i, _armorInventory[i].type, renderersEnabled, (short)_armorInventory[i].metadata);
            }

            // Tinting runs after all slots are set, so newly shown pieces take the mob color.
            InitArmorLight();
        }

        public override void SetColor(Color color)
        {
            base.SetColor(color);
            // Keeps the armor and head item tint in step with the mob color.
            InitArmorLight();
        }

        private void InitArmorLight()
        {
            if (!_armored)
            {
                return;
            }

            // The head model is tinted even while hidden.
            PumpkinHead.SetColor(Color);
            foreach (var armor in _armorModels)
            {
                var armorModel = armor.Value;
                foreach (var piece in armorModel)
                {
                    piece.SetColor(Color);
                }
            }
        }

        private void PutOnHeadItem(bool isPutOn, int id, short metadata = 0)
        {
            // Visibility is set first; hiding ends here, so the id and metadata matter only when
            // showing.
            PumpkinHead.Obj.SetActive(isPutOn);

            if (!isPutOn)
            {
                return;
            }

            PumpkinRenderer.material = AtlasResources.TransparentAtlas.Material;
            // The head item copies the helmet's current shader so highlight and invisibility reach
            // it the same way.
            PumpkinHead.Shader = Helmet.Shader;
            PumpkinHead.SetColor(Color);

            var mobHead = ItemSet[id];
            var headMeshData = mobHead.BuildTool(ItemBuilder, metadata);

            // Once a shared mesh exists it is kept, and the method returns without changing it or
            // _lastHeadItem.
            if (PumpkinFilter.sharedMesh != null)
            {
                return;
            }

            var mesh = new Mesh();
            headMeshData.ToMesh(mesh, null);
            mesh.CalculateNormals(Vector3.one * 0.5f);
            PumpkinFilter.sharedMesh = mesh;
            _lastHeadItem = id;
        }

		#endregion
		}
}
