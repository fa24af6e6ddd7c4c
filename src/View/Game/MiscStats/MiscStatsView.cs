/*
 * HUD widget for miscellaneous stats that keeps its anchor after the first layout and exposes the
 * "Items" panel's transform, wrapped as an ITransform, for callers to use.
 */
using Planet.Service.Localization;
using Planet.View.Game.HUD;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Game.MiscStats
{
    internal class MiscStatsView : WidgetView, IMiscStatsView
    {
        public ITransform ItemsTransform { get; private set; }

        [Specify("Items")] private UIPanel _items;

        public MiscStatsView(
            [Resource("Prefabs/View/Game/HUD/MiscStats", ScenePath = "UI Root/Game/HUD")]
        TestableGameObject obj, ILocalizationService localizationService) : base(obj, localizationService)
        {
            // Overrides the base default so WidgetOnChange leaves the anchor attached.
            SetAnchorNull = false;
            ItemsTransform = new UnityTransform(_items.gameObject);
        }
    }
}
