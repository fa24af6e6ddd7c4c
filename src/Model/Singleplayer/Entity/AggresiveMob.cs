/*
 * Base for hostile mobs: it fixes a 0.6 by 1.8 box, the Monster creature type and a spawn light
 * range of 1 to 8, and installs a survival or creative AI set on Initialize. A killing blow from a
 * charged Creeper's explosion sets a flag, and GetLoot later turns that flag into an extra drop
 * for subclasses that enable CanDropHead.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Model.Singleplayer.Entity.Mobs;
using Planet.Service.Singleplayer.AITask;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Tools;
using Planet.Tools.Extensions;
using protocol;
using UnityEngine;

namespace Planet.Model.Singleplayer.Entity
{
    public abstract class AggresiveMob : Mob, IAggresiveMob
    {
        protected AggresiveMob(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory,
            ILivingEntityCompositor compositor) : base(map, toolsService, mobAiTaskFactory, compositor)
        {
            Health = MaxHealth;
        }

        public override float Height
        {
            get { return 1.8f; }
        }

        public override float Width
        {
            get { return 0.6f; }
        }

        public override CreatureType CreatureType
        {
            get { return CreatureType.Monster; }
        }

        public override int GetMaxRequiredSpawnLight()
        {
            return 8;
        }

        public override int GetMinRequiredSpawnLight()
        {
            return 1;
        }

        public override void Initialize(long id, Vector3 position, float rotation, pMapEntityType mapEntityType,
            bool isSurvival)
        {
            base.Initialize(id, position, rotation, mapEntityType, isSurvival);

            // Subclasses provide both AI setups, and each entity installs only one, chosen by the
            // game mode flag.
            if (isSurvival)
                InitSurvivalAI();
            else
                InitCreativeAI();
        }

        protected abstract void InitCreativeAI();
        protected abstract void InitSurvivalAI();

        public override void DamageEntity(float damage, pDamageType type, ISingleplayerEntity source = null)
        {
            // Runs before base.DamageEntity, so Health still holds its value from before this hit;
            // for example, Health 4 and damage 6 of type ExplosionDrown from a charged Creeper
            // sets the flag.
            if (CanDropHead)
            {
                var creeper = source as Creeper;
                if (creeper != null && damage >= Health && type == pDamageType.ExplosionDrown && creeper.IsCharged)
                {
                    _killedByChargedCreeper = true;
                }
            }

            base.DamageEntity(damage, type, source);
        }

        public override List<pItemStack> GetLoot()
        {
            var loot = base.GetLoot();

            if (_killedByChargedCreeper)
                loot.Add(EventServiceFactory.CreatePItemStack(397, HeadMetadata, 1, 0));

            return loot;
        }

        private bool _killedByChargedCreeper;

        protected virtual int HeadMetadata
        {
            get { return 0; }
        }

        /// <summary>
        /// False by default, so only subclasses that override it can ever set the flag.
        /// </summary>
        protected virtual bool CanDropHead
        {
            get { return false; }
        }
    }
}
