/*
 * Shows a placeholder mob with a text label, which Initialize fills with the localized UpdateGame
 * message.
 */
using Planet.Enums;
using UnityEngine;
using UnityEngine.UI;
using Uniject;
using Uniject.Impl;
using Planet.Model.Entity;
using protocol;
using Planet.Model.Atlas;
using Planet.Service.Tools;

namespace Planet.View.Entity
{
    public class UnknownMobView : MobEntityHierarchyView, IUnknownMobView
    {
        [Specify("Message")]
        private readonly Text _message;

        public UnknownMobView([Resource("Prefabs/Entity/UnknownMob", Name = "UnknownMob", ScenePath = "Entities/Mobs")] TestableGameObject obj,
                               IUnknownMob mob,
                               IUnityEventService eventService,
                               IToolsService toolsService,
                               IAtlasResources atlasResources)
            : base(obj, mob, eventService, toolsService, atlasResources)
        {
        }

        public override void Initialize(long id, pMapPosition mapPosition, pMapEntity mapEntity)
        {
            base.Initialize(id, mapPosition, mapEntity);
            // Set after the base initialization, again on every Initialize call.
            _message.text = LangResources.Messages.UpdateGame;
        }
    }
}
