/*
 * Uses the wolfling prefab and inherits all wolf behavior unchanged, including tail state, collar,
 * texture name and skin index.
 */
using Planet.Model.Entity;
using UnityEngine;
using Uniject;
using Uniject.Impl;
using Planet.Service.Tools;
using Planet.Model.Atlas;

namespace Planet.View.Entity
{
    public class WolflingMobView : WolfMobView, IWolflingMobView
    {
        /// <summary>
        /// The wolfling model is passed on as the wolf model, so the base class reads its
        /// TamingState.
        /// </summary>
        public WolflingMobView([Resource("Prefabs/Entity/Wolfling", Name = "Wolfling", ScenePath = "Entities/Mobs")] TestableGameObject obj,
                                IWolflingMob wolfling,
                                IUnityEventService eventService,
                                IToolsService toolsService,
                                IAtlasResources atlasResources)
            : base(obj, wolfling, eventService, toolsService, atlasResources)
        {
        }
    }
}
