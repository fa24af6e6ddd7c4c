/*
 * Reuses the whole zombie view and changes only three values: the held weapon is scaled to half
 * size, the texture name becomes ZombieBaby and the skin limit is set to 2. The constructor
 * selects the ZombieBaby prefab and passes the baby model entity and every service straight to
 * ZombieMobView.
 */
using Planet.Model.Atlas;
using Planet.Model.Audio;
using Planet.Model.Entity;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Item;
using Planet.Model.Options;
using Planet.Service.Tools;
using UnityEngine;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Entity
{
	public class ZombieBabyMobView : ZombieMobView, IZombieBabyMobView
	{
		/// <summary>
		/// Halves each axis, so a weapon at scale 1 is drawn at 0.5 and one at scale 2 at 1.
		/// </summary>
		private static readonly Vector3 WeaponScaleCorrection = new Vector3(0.5f, 0.5f, 0.5f);

		public ZombieBabyMobView([Resource("Prefabs/Entity/ZombieBaby", Name = "ZombieBaby", ScenePath = "Entities/Mobs")] TestableGameObject obj, IZombieBabyMob zombieBabyMapEntity,
			IToolsService toolsService, IUnityEventService eventService, IItemSet itemSet, IAtlasResources atlasResources, IToolModelFactory toolModelFactory, IItemBuilder itemBuilder, IAudio audio, IOptions options)
			: base(obj, zombieBabyMapEntity, toolsService, eventService, itemSet, atlasResources, toolModelFactory, itemBuilder, audio, options)
		{
		}

		protected override Vector3 GetWeaponScaleCorrection
		{
			get { return WeaponScaleCorrection; }
		}

		protected override string TextureName
		{
			get { return "ZombieBaby"; }
		}

		protected override int MaxSkinIndex
		{
			get { return 2; }
		}
	}
}
