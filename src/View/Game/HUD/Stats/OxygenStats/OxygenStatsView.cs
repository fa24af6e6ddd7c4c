/*
 * Oxygen row in the second slot on the hotbar's right side, one unit per sprite, filled from the
 * right end. The sprite just below the full ones shows the half sprite and is hidden after five
 * ticks of the tools service's time controller, unless a newer value has moved that boundary.
 * SetValue attaches the tick handler, and TimeControllerOnTick or Release detaches it.
 */
using Planet.Service.Localization;
using Planet.Service.Tools;
using Planet.Tools.NGUIExtensions;
using Planet.View.Game.HotbarView;
using Uniject;
using Uniject.Impl;
using UnityEngine;
using BindingOptions = Uniject.BindingOptions;

namespace Planet.View.Game.HUD.Stats.OxygenStats
{
    public class OxygenStatsView : StatsViewBase, IOxygenStatsView
    {
        private readonly IHotbarView _hotbarView;
        private readonly IToolsService _toolsService;

        private int _timerCounter;
        private int _lastIndex;

        public OxygenStatsView(
            [Resource("Prefabs/View/Game/HUD/Stats/OxygenStats", ScenePath = "UI Root/Game/HUD")] TestableGameObject obj, 
            IHotbarView hotbarView, 
            IToolsService toolsService,
            ILocalizationService localizationService)
            : base(obj, "oxygen", localizationService)
        {
            _hotbarView = hotbarView;
            _toolsService = toolsService;
        }

        public override void SetScale(int freeSize)
        {
            base.SetScale(freeSize);
            Widget.SetUnifiedAnchor(_hotbarView.Widget.cachedTransform, new[] { -Widget.width, 0, 6 + Widget.height, 6 + 2 * Widget.height }, NGUIExtensions.AnchorRelative.TopRight);
        }
        
        protected override void SetValue(int val, string fullName, string halfName, string emptyName)
        {
            // Clamped to the sprite count and stored clamped, unlike the two-unit rows.
            CurrentValue = MathU.Clamp(val, 0, Sprites.Length);
            var i = Sprites.Length - 1;

            for (; i > Sprites.Length - CurrentValue - 1; i--)
            {
                Sprites[i].spriteName = fullName;
                // Re-enabled because earlier lower values may have hidden these sprites.
                Sprites[i].enabled = true;
            }

            // Only when a sprite is left below the full ones. Each call re-attaches a single Tick handler
            // and restarts its count.
            if (i >= 0)
            {
                // Example with 10 sprites and 7: sprites 9 to 3 are full, sprite 2 takes the half
                // sprite, and 1 and 0 are hidden.
                _lastIndex = i;
                _toolsService.TimeController.Tick -= TimeControllerOnTick;
                _timerCounter = 0;
                _toolsService.TimeController.Tick += TimeControllerOnTick;
                Sprites[_lastIndex].spriteName = halfName;
                i--;
            }

            for (; i >= 0; i--)
            {
                Sprites[i].enabled = false;
            }
        }

        private void TimeControllerOnTick()
        {
            _timerCounter++;

            if (_timerCounter < 5)
            {
                return;
            }

            // Detached on the fifth tick, so the count runs only once per SetValue.
            _toolsService.TimeController.Tick -= TimeControllerOnTick;
            // Hidden only if it is still the sprite directly below the full ones for the current
            // value.
            if (_lastIndex == Sprites.Length - CurrentValue - 1)
            {
                Sprites[_lastIndex].enabled = false;
            }
            _timerCounter = 0;
        }

        public override System.Collections.Generic.IList<Uniject.Interface.IReleasable> Release()
        {
            // Detaches the handler so the time controller stops calling into a released view.
            _toolsService.TimeController.Tick -= TimeControllerOnTick;
            return base.Release();
        }
    }
}
