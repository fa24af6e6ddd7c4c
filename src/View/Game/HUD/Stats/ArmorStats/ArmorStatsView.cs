/*
 * Armor row above the hotbar's left side, drawing armor as two units per sprite through
 * StatsViewBase. Its vertical slot depends on whether the absorption row is present, and its
 * visibility follows the armor value only between Show and Close.
 */
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using Planet.View.Game.HotbarView;
using UnityEngine;
using Uniject;
using Uniject.Impl;
using BindingOptions = Uniject.BindingOptions;

namespace Planet.View.Game.HUD.Stats.ArmorStats
{
    public class ArmorStatsView : StatsViewBase, IArmorStatsView
    {
        private readonly IHotbarView _hotbarView;
        private int _lastValue;
        private bool _show;

        public ArmorStatsView(
            [Resource("Prefabs/View/Game/HUD/Stats/ArmorStats", ScenePath = "UI Root/Game/HUD")] TestableGameObject obj, 
            IHotbarView hotbarView,
            ILocalizationService localizationService)
            : base(obj, "armor", localizationService)
        {
            _hotbarView = hotbarView;
        }

        public void SetVerticalOffset(bool isAbsorptionEnabled)
        {
            // With absorption the armor row moves up one more row, e.g. with a height of 20 it
            // spans 46 to 66 instead of 26 to 46.
            var isBig = isAbsorptionEnabled ? 2 : 1;
            Widget.SetUnifiedAnchor(_hotbarView.Widget.cachedTransform, new[] { 0, Widget.width, 6 + isBig * Widget.height, 6 + (1 + isBig) * Widget.height }, NGUIExtensions.AnchorRelative.TopLeft);
        }
        
        public override void SetScale(int freeSize)
        {
            base.SetScale(freeSize);
            // Defaults to the second row above the hotbar, the slot SetVerticalOffset uses without
            // absorption.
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
                if (_show)
                {
                    Enabled = isVisible;
                }
            // A value of zero or less leaves the sprites as they were.
            if (isVisible)
            {
                base.SetValue(val);
            }
        }

        public override void Close()
        {
            _show = false;
            base.Close();
        }

        public override void Show()
        {
            _show = true;
            base.Show();
        }
    }
}
