/*
 * Declares a hostile mob with the PumpkinHead entity type and a maximum health of 20 that also
 * implements the ranged-attack interface. Its other behaviour comes from AggresiveMob.
 */
using Planet.Enums;
using Planet.Model.Map;
using Planet.Service.Singleplayer;
using Planet.Service.Singleplayer.AITask;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Tools;

namespace Planet.Model.Singleplayer.Entity.Mobs
{
    public class PumpkinHead : AggresiveMob, IPumpkinHead, IRangedAttackMob
    {
        public PumpkinHead(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory, ILivingEntityCompositor compositor)
            : base(map, toolsService, mobAiTaskFactory, compositor)
        {

        }

        public override EntityType EntityType { get { return EntityType.PumpkinHead; } }

        /// <summary>
        /// Fixed at 20 for every instance.
        /// </summary>
        public override float MaxHealth { get { return 20f; } }

        public void AttackEntityWithRangedAttack(ISingleplayerEntity livingEntity)
        {

        }

        protected override void InitCreativeAI()
        {
            
        }

        protected override void InitSurvivalAI()
        {
            
        }
    }
}
