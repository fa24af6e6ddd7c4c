/*
 * Life row in the first slot above the hotbar's left side, using the life sprite names, the
 * poisoned and highlighted variants from PoisonableStats, and the LivesStats animation.
 */
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using Planet.View.Game.HotbarView;
using Uniject;
using Uniject.Impl;
using BindingOptions = Uniject.BindingOptions;

namespace Planet.View.Game.HUD.Stats.LivesStats
{
    internal class LivesStatsView : PoisonableStats, ILivesStatsView
    {
        private readonly IHotbarView _hotbarView;

        public LivesStatsView(
            [Resource("Prefabs/View/Game/HUD/Stats/LivesStats", ScenePath = "UI Root/Game/HUD")] TestableGameObject obj, 
            IHotbarView hotbarView,
            ILocalizationService localizationService)
            : base(obj, "life", localizationService)
        {
            _hotbarView = hotbarView;
            AnimatingName = "LivesStats";
        }
        
        public override void SetScale(int freeSize)
        {
            base.SetScale(freeSize);
            // A bottom of 6 keeps the row that many units above the hotbar; the top sits one row
            // height higher.
            Widget.SetUnifiedAnchor(_hotbarView.Widget.cachedTransform, new[] { 0, Widget.width, 6, 6 + Widget.height }, NGUIExtensions.AnchorRelative.TopLeft);
        }
    }
}
