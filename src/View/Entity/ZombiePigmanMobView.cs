/*
 * Binds the adult pigman rig to ArmoredMobEntityView. Each private field carries a Specify path
 * under zombie_pigman_control, and a matching protected override hands that field to the base
 * unchanged. The constructor forwards the pigman model entity and every service to the base. The
 * class adds no Initialize step and no weapon scale, texture name or skin limit, so those come
 * from the base, and it supplies no audio source. Every Specify path here sets CreateIfMissing.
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
	public class ZombiePigmanMobView : ArmoredMobEntityView, IZombiePigmanMobView
	{
		/// <summary>
		/// Armor slots hang from body_bone and head_bone; on each leg the boot sits one bone below
		/// the leggings.
		/// </summary>
		[Specify("Model/zombie_pigman_control/body_control/body_bone/armor_chestplate", CreateIfMissing = true)]
		private ArmorModel _chestPlate;

		[Specify("Model/zombie_pigman_control/body_control/head_control/head_bone/armor_helmet", CreateIfMissing = true)]
		private ArmorModel _helmet;

		[Specify("Model/zombie_pigman_control/body_control/body_bone/arm_l_bone1/armor_shoulder_l", CreateIfMissing = true)]
		private ArmorModel _lArm;

		/// <summary>
		/// The left boot and leggings route through leg_l_bone, the right ones through leg_r_bone1.
		/// Each path has to match the node names in the prefab.
		/// </summary>
		[Specify("Model/zombie_pigman_control/body_control/body_bone/leg_l_bone/leg_l_bone2/armor_boot_l", CreateIfMissing = true)]
		private ArmorModel _lBoot;

		[Specify("Model/zombie_pigman_control/body_control/body_bone/leg_l_bone/armor_leggings_l", CreateIfMissing = true)]
		private ArmorModel _lLeggings;

		[Specify("Model/zombie_pigman_control/body_control/body_bone/arm_r_bone1/armor_shoulder_r", CreateIfMissing = true)]
		private ArmorModel _rArm;

		[Specify("Model/zombie_pigman_control/body_control/body_bone/leg_r_bone1/leg_r_bone2/armor_boot_r", CreateIfMissing = true)]
		private ArmorModel _rBoot;

		[Specify("Model/zombie_pigman_control/body_control/body_bone/leg_r_bone1/armor_leggings_r", CreateIfMissing = true)]
		private ArmorModel _rLeggings;

		/// <summary>
		/// Three component fields share the Pumpkin node on head_bone, one per type.
		/// </summary>
		[Specify("Model/zombie_pigman_control/body_control/head_control/head_bone/Pumpkin", CreateIfMissing = true)]
		private ArmorModel _pumpkinHead;

		[Specify("Model/zombie_pigman_control/body_control/head_control/head_bone/Pumpkin", CreateIfMissing = true)]
		private MeshRenderer _pumpkinRenderer;

		[Specify("Model/zombie_pigman_control/body_control/head_control/head_bone/Pumpkin", CreateIfMissing = true)]
		private MeshFilter _pumpkinFilter;

		/// <summary>
		/// The tool renderer, filter and GameObject share items_snap, three bones down the right
		/// arm.
		/// </summary>
		[Specify("Model/zombie_pigman_control/body_control/body_bone/arm_r_bone1/arm_r_bone2/arm_r_bone3/items_snap", CreateIfMissing = true)]
		private MeshRenderer _toolRenderer;

		[Specify("Model/zombie_pigman_control/body_control/body_bone/arm_r_bone1/arm_r_bone2/arm_r_bone3/items_snap", CreateIfMissing = true)]
		private MeshFilter _toolFilter;

		[Specify("Model/zombie_pigman_control/body_control/body_bone/arm_r_bone1/arm_r_bone2/arm_r_bone3/items_snap", CreateIfMissing = true)]
		private GameObject _toolGameObject;

		/// <summary>
		/// The Resource attribute selects the ZombiePigman prefab with no Name, as in the baby
		/// pigman view.
		/// </summary>
		public ZombiePigmanMobView([Resource("Prefabs/Entity/ZombiePigman", ScenePath = "Entities/Mobs")] TestableGameObject obj, 
			IZombiePigmanMob zombiePigman, IToolsService toolsService, IUnityEventService eventService, IItemSet itemSet, IAtlasResources atlasResources,
			IToolModelFactory toolModelFactory, IItemBuilder itemBuilder, IAudio audio, IOptions options) : 
			base(obj, zombiePigman, toolsService, eventService, itemSet, atlasResources,toolModelFactory, itemBuilder, audio, options)
		{
		}

		/// <summary>
		/// Each override returns its injected field unchanged.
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
		/// Null, as in ZombieMobView. The baby pigman view does not override this property and
		/// keeps the base value.
		/// </summary>
		protected override AudioSource AudioSource
		{
			get { return null; }
		}
	}
}
