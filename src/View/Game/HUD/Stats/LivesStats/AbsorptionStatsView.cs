/*
 * Absorption row in the second slot above the hotbar's left side, drawn with two units per sprite.
 * Unlike the armor row it shows or hides itself from the value alone, being visible only while the
 * value is above zero.
 */
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using Planet.View.Game.HotbarView;
using Uniject;
using Uniject.Impl;
using BindingOptions = Uniject.BindingOptions;

namespace Planet.View.Game.HUD.Stats.LivesStats
{
    internal class AbsorptionStatsView : StatsViewBase, IAbsorptionStatsView
    {
        private readonly IHotbarView _hotbarView;
        private int _lastValue;

        public AbsorptionStatsView(
            [Resource("Prefabs/View/Game/HUD/Stats/AbsorptionStats", ScenePath = "UI Root/Game/HUD")] TestableGameObject obj, 
            IHotbarView hotbarView,
            ILocalizationService localizationService)
            : base(obj, "absorption", localizationService)
        {
            _hotbarView = hotbarView;
        }

        public override void SetScale(int freeSize)
        {
            base.SetScale(freeSize);
            Widget.SetUnifiedAnchor(_hotbarView.Widget.cachedTransform, new[] { 0, Widget.width, 6 + Widget.height, 6 + 2 * Widget.height }, NGUIExtensions.AnchorRelative.TopLeft);
        }

        public override void SetValue(int val)
        {
            if (val == CurrentValue)
            {
                return;
            }

            CurrentValue = val;
            _lastValue = val;
            var isVisible = val > 0;
            if (isVisible == false || _lastValue != 0)
            {
                Enabled = isVisible;
            }
            // Sprites are redrawn only for positive values; a hidden row keeps its last sprites.
            if (isVisible)
            {
                base.SetValue(val);
            }
        }
    }
}
