/*
 * Shows primed TNT with the TNT prefab, while the MapEntityView base moves and updates it. The
 * only override is SetColor, which tints the model's material.
 */
using UnityEngine;
using Uniject;
using Uniject.Impl;

using Planet.Model.Entity;
using Planet.Service.Tools;

namespace Planet.View.Entity
{
    /// <summary>
    /// Primed TNT: a TNT block that moves with the server's moves until it explodes.
    /// </summary>
    public class TNTItemView : MapEntityView, ITNTItemView
    {
        [Specify("Model")]
        private MeshRenderer _modelRenderer = null;

        public TNTItemView
            (
                [Resource("Prefabs/Entity/TNTItem", ScenePath = "Entities/TNTItems")] TestableGameObject obj,
                ITNTItem tntItem,
                IUnityEventService eventService,
                IToolsService toolsService
            )
            : base(obj, tntItem, eventService, toolsService)
        {
        }

        public override void SetColor(Color color)
        {
            // Reading material gives this renderer its own instance, so the tint does not reach
            // other objects that share the material.
            _modelRenderer.material.color = color;
        }
    }
}
