/*
 * Connects the zombie prefab's rig to ArmoredMobEntityView. Each private field carries a Specify
 * path into the model hierarchy under spin/body_spinner, and a matching protected override returns
 * that field so the base class can reach the armor slots, the pumpkin head and the held-tool node.
 * The constructor takes the Zombie prefab through its Resource attribute and forwards the zombie
 * model entity and every service to the base without keeping anything itself. The view supplies no
 * audio source and fixes its texture name and skin limit as constants. ZombieBabyMobView derives
 * from this class and overrides only the weapon scale, the texture name and the skin limit.
 */
using Planet.Model.Atlas;
using Planet.Model.Audio;
using Planet.Model.Entity;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Item;
using Planet.Model.Options;
using Planet.Service.Tools;
using Planet.View.Game.Toolbox.ArmorWindow.Components;
using protocol;
using UnityEngine;
using Uniject;
using Uniject.Impl;
using IAudio = Planet.Model.Audio.IAudio;

namespace Planet.View.Entity
{
	public class ZombieMobView : ArmoredMobEntityView, IZombieMobView
	{
        /// <summary>
        /// Each armor path walks the spin/body_spinner rig to the node its piece attaches to:
        /// shoulders hang from the upper arm, leggings from the upper leg, boots from the mid leg,
        /// and the helmet from head_spinner. Renaming a node in the prefab means changing the
        /// matching path here.
        /// </summary>
        [Specify("Model/spin/body_spinner/body/armor_chestplate", CreateIfMissing = true)]
        private ArmorModel _chestPlate;

        [Specify("Model/spin/body_spinner/neck_spinner/head_spinner/armor_helmet", CreateIfMissing = true)]
        private ArmorModel _helmet;

        [Specify("Model/spin/body_spinner/arm_top_l/armor_shoulder_l", CreateIfMissing = true)]
        private ArmorModel _lArm;

        [Specify("Model/spin/body_spinner/body/leg_top_l/leg_mid_l/armor_boot_l", CreateIfMissing = true)]
        private ArmorModel _lBoot;

        [Specify("Model/spin/body_spinner/body/leg_top_l/armor_leggings_l", CreateIfMissing = true)]
        private ArmorModel _lLeggings;

        [Specify("Model/spin/body_spinner/arm_top_r/armor_shoulder_r", CreateIfMissing = true)]
        private ArmorModel _rArm;

        [Specify("Model/spin/body_spinner/body/leg_top_r/leg_mid_r/armor_boot_r", CreateIfMissing = true)]
        private ArmorModel _rBoot;

        [Specify("Model/spin/body_spinner/body/leg_top_r/armor_leggings_r", CreateIfMissing = true)]
        private ArmorModel _rLeggings;

        /// <summary>
        /// Three fields share the Pumpkin node, one per component type. Of the three, only the
        /// filter omits CreateIfMissing here, unlike both pigman views.
        /// </summary>
        [Specify("Model/spin/body_spinner/neck_spinner/head_spinner/Pumpkin", CreateIfMissing = true)]
        private ArmorModel _pumpkinHead;

        [Specify("Model/spin/body_spinner/neck_spinner/head_spinner/Pumpkin", CreateIfMissing = true)]
        private MeshRenderer _pumpkinRenderer;

        [Specify("Model/spin/body_spinner/neck_spinner/head_spinner/Pumpkin")]
        private MeshFilter _pumpkinFilter;

        /// <summary>
        /// The held-tool renderer, filter and GameObject all resolve to items_snap at the end of
        /// the right arm chain. None of these three paths sets CreateIfMissing.
        /// </summary>
        [Specify("Model/spin/body_spinner/arm_top_r/arm_mid_r/arm_r/items_snap")]
        private MeshRenderer _toolRenderer;

        [Specify("Model/spin/body_spinner/arm_top_r/arm_mid_r/arm_r/items_snap")]
        private MeshFilter _toolFilter;

        [Specify("Model/spin/body_spinner/arm_top_r/arm_mid_r/arm_r/items_snap")]
        private GameObject _toolGameObject;

		
		/// <summary>
		/// The Resource attribute names the Zombie prefab and its scene path. Every argument passes
		/// to the base unchanged, and this class sets no state of its own.
		/// </summary>
		public ZombieMobView([Resource("Prefabs/Entity/Zombie", Name = "Zombie", ScenePath = "Entities/Mobs")] TestableGameObject obj, 
			IZombieMob zombieMapEntity, IToolsService toolsService, IUnityEventService eventService, IItemSet itemSet, IAtlasResources atlasResources, 
			IToolModelFactory toolModelFactory, IItemBuilder itemBuilder, IAudio audio, 
			IOptions options) : 
			base(obj, zombieMapEntity, toolsService, eventService, itemSet,  atlasResources, toolModelFactory, itemBuilder, audio, options)
		{
		}

        /// <summary>
        /// Each override below returns one injected field unchanged, so the rig layout lives
        /// entirely in the Specify paths above.
        /// </summary>
        protected override ArmorModel RArm
        {
            get { return _rArm; }
        }

        protected override ArmorModel RBoot
        {
            get { return _rBoot; }
        }

        protected override ArmorModel RLeggings
        {
            get { return _rLeggings; }
        }

        protected override ArmorModel LArm
        {
            get { return _lArm; }
        }

        protected override ArmorModel LBoot
        {
            get { return _lBoot; }
        }

        protected override ArmorModel LLeggings
        {
            get { return _lLeggings; }
        }

        protected override ArmorModel Helmet
        {
            get { return _helmet; }
        }

        protected override ArmorModel ChestPlate
        {
            get { return _chestPlate; }
        }

        protected override ArmorModel PumpkinHead
        {
            get { return _pumpkinHead; }
        }

        protected override MeshRenderer PumpkinRenderer
        {
            get { return _pumpkinRenderer; }
        }
        protected override MeshFilter PumpkinFilter
        {
            get { return _pumpkinFilter; }
        }

        protected override MeshFilter ToolFilter
        {
            get { return _toolFilter; }
        }

        protected override GameObject ToolGameObject
        {
            get { return _toolGameObject; }
        }

        protected override MeshRenderer ToolRenderer
        {
            get { return _toolRenderer; }
        }

        /// <summary>
        /// Returns null, so this view supplies no audio source of its own; ZombiePigmanMobView does
        /// the same.
        /// </summary>
        protected override AudioSource AudioSource
        {
            get { return null; }
        }

        /// <summary>
        /// ZombieBabyMobView replaces this name with ZombieBaby.
        /// </summary>
        protected override string TextureName
        {
            get { return "Zombie"; }
        }

        /// <summary>
        /// ZombieBabyMobView repeats this same value of 2.
        /// </summary>
        protected override int MaxSkinIndex
        {
            get { return 2; }
        }
    }
}
