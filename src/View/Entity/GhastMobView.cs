/*
 * Ghast view that adds one behaviour to the shared hierarchy view. After the base update, a
 * reported ranged-attack animation plays the Attack state and asks the injected audio controller
 * for a fireball sound at the mob's position. The base class has no case for ranged attacks, so
 * without this nothing would animate.
 */
using Planet.Controller.Audio;
using Planet.Model.Atlas;
using Planet.Model.Entity;
using Planet.Service.Tools;
using protocol;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Entity
{
    public class GhastMobView : MobEntityHierarchyView, IGhastMobView
    {
        private readonly IAudioController _audioController;

        public GhastMobView([Resource("Prefabs/Entity/Ghast", ScenePath = "Entities/Mobs")] TestableGameObject obj, IGhastMob ghast, IUnityEventService eventService, IToolsService toolsService, IAudioController audioController, IAtlasResources atlasResources)
            : base(obj, ghast, eventService, toolsService, atlasResources)
        {
            _audioController = audioController;
        }

        public override void UpdateEntityInfo(long id, pMapEntity mapEntity)
        {
            base.UpdateEntityInfo(id, mapEntity);

            // All three conditions must hold: the animation field is present, the animator is
            // active, and the animation is a ranged attack.
            if (!mapEntity.mob_animationSpecified || !Animator.isActiveAndEnabled ||
                mapEntity.mob_animation != pMobAnimation.MOB_ANIM_ATTACK_RANGED)
                return;

            Animator.Play(Attack);
            _audioController.PlayGhastFireball(Mob.Position);
        }
    }
}
