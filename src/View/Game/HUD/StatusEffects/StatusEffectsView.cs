/*
 * Exposes the Items child panel of the status effects prefab as a UnityTransform through
 * ItemsTransform, giving callers a transform to parent entries under; the view adds no other
 * behaviour.
 */
using Planet.Service.Localization;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Game.HUD.StatusEffects
{
    internal class StatusEffectsView : WidgetView, IStatusEffectsView
    {
        [Specify("Items")]
        private UIPanel _items;

        public StatusEffectsView(
            [Resource("Prefabs/View/Game/HUD/StatusEffects", ScenePath = "UI Root/Game/HUD")] TestableGameObject obj,
            ILocalizationService localizationService)
            : base(obj, localizationService)
        {
            ItemsTransform = new UnityTransform(_items.gameObject);
        }

        public UnityTransform ItemsTransform { get; private set; }
    }
}
