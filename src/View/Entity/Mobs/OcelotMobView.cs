/*
 * Ocelot view using "Cat" skins with indices 0–3. A wild cat is forced to skin 2 at initialization
 * and ignores color updates. A cat in any other taming state takes its skin from each update's
 * color unless that color is -1. Jump reports play the Jump state by name.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Entity;
using Planet.Service.Tools;
using protocol;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Entity.Mobs
{
    public class OcelotMobView : TamableMobEntityView, IOcelotMobView
    {
        private readonly IOcelotMob _ocelot;
        private const string Jump = "Jump";

        public OcelotMobView([Resource("Prefabs/Entity/Ocelot", Name = "Ocelot", ScenePath = "Entities/Mobs")] TestableGameObject obj, IOcelotMob ocelot, IUnityEventService eventService, IToolsService toolsService, IAtlasResources atlasResources)
            : base(obj, ocelot, eventService, toolsService, atlasResources)
        {
            _ocelot = ocelot;
        }

        protected override string TextureName
        {
            get { return "Cat"; }
        }

        protected override int MaxSkinIndex
        {
            get { return 3; }
        }

        public override void Initialize(long id, pMapPosition mapPosition, pMapEntity mapEntity)
        {
            base.Initialize(id, mapPosition, mapEntity);

            // Only the WildCat state continues past this point and overrides the skin chosen by
            // the base class.
            if (_ocelot.TamingState != TamingState.WildCat)
            {
                return;
            }

            // Replaces the clamped color skin that base.Initialize just applied with fixed index
            // 2.
            ModelRenderer.material.mainTexture = AtlasResources.GetMobSkinTexture(TextureName, 2);
        }

        public override void UpdateEntityInfo(long id, pMapEntity mapEntity)
        {
            base.UpdateEntityInfo(id, mapEntity);
            
            // A color of -1 means keep the current skin, and wild cats never change skin here.
            if (_ocelot.TamingState == TamingState.WildCat || mapEntity.color == -1)
            {
                return;
            }

            // Colors outside 0–3 are clamped, so color 5 gives skin 3.
            int skinIndex = Mathf.Clamp(mapEntity.color, 0, MaxSkinIndex);

            ModelRenderer.material.mainTexture = AtlasResources.GetMobSkinTexture(TextureName, skinIndex);
        }

        protected override void JumpAnimation()
        {
            if (!Animator.isActiveAndEnabled)
            {
                return;
            }

            // Plays the state by name rather than a cached hash, and only when the animator is
            // active.
            Animator.Play(Jump);
        }
    }
}
