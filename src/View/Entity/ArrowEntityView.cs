/*
 * Shows an arrow projectile on top of ProjectileEntityView. It drives a model renderer and two
 * particle systems from the arrow prefab. When the entity metadata has a potion colour, it tints
 * the effect particles with it. It plays a trail for fast arrows and shows, hides or stops these
 * parts as the arrow becomes stuck. Initialize, UpdateEntityInfo and SetStuckPosition call their
 * base first; the update override stops the trail before delegating, and SetColor replaces the
 * base behaviour entirely.
 */
using Planet.Model.Entity;
using Planet.Service.Tools;
using UnityEngine;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Entity
{
    public class ArrowEntityView : ProjectileEntityView, IArrowEntityView
    {
        /// <summary>
        /// This renderer's GameObject is what gets shown or hidden for the arrow model, and its
        /// material is what SetColor tints.
        /// </summary>
        [Specify("Model")] private MeshRenderer _modelRenderer;
        [Specify("Particles/TrailParticle")] private ParticleSystem _trailParticle;
        [Specify("Particles/EffectParticle")] private ParticleSystem _effectParticle;

        public ArrowEntityView(
            [Resource("Prefabs/Entity/ArrowEntity", ScenePath = "Entities/ArrowItems")] TestableGameObject obj,
            IArrowEntity arrowEntity,
            IUnityEventService eventService,
            IToolsService toolsService) : base(obj, arrowEntity, eventService, toolsService)
        {
        }

        public override void Initialize(long id, protocol.pMapPosition mapPosition, protocol.pMapEntity mapEntity)
        {
            base.Initialize(id, mapPosition, mapEntity);

            // A metadata of 0 skips tinting, and a nonzero value only tints and plays the effect
            // particles if InfoPotionColors has an entry for it.
            if (mapEntity.metadata != 0 && Planet.Model.Map.Item.Data.PotionHelper.InfoPotionColors.ContainsKey(mapEntity.metadata))
            {
                var col = Planet.Model.Map.Item.Data.PotionHelper.InfoPotionColors[mapEntity.metadata];
                // main is a struct, but Unity's MainModule forwards property writes to the
                // particle system, so setting startColor on the copy still takes effect.
                var main = _effectParticle.main;
                main.startColor = (Color)col;
                _effectParticle.Play();
            }

            // The trail plays only for fast arrows that were not already stuck when initialized.
            if (!mapEntity.projectile_entity.is_fast || IsStuck)
                return;

            _trailParticle.Play();
        }

        public override void SetColor(Color color)
        {
            _modelRenderer.material.color = color;
        }

        public override void UpdateEntityInfo(long id, protocol.pMapEntity mapEntity)
        {
            base.UpdateEntityInfo(id, mapEntity);
            // A stuck arrow's model is made visible again on every info update, even if
            // SetStuckPosition hid it earlier.
            if (IsStuck)
                _modelRenderer.gameObject.SetActive(true);
        }

        public override void SetStuckPosition(Vector3 position, bool shouldBeHidden = false)
        {
            base.SetStuckPosition(position, shouldBeHidden);
            // The model is shown unless the caller asked for it to be hidden.
            _modelRenderer.gameObject.SetActive(!shouldBeHidden);
        }
        public override void UnityEventServiceOnUpdate()
        {
            // The trail is stopped on every update while either stuck flag is set, so it ends as
            // soon as the arrow sticks on the client or is reported stuck.
            if (IsStuckOnClient || IsStuck)
                _trailParticle.Stop();
            base.UnityEventServiceOnUpdate();
        }
    }
}
