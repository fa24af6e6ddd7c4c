/*
 * Shows the tips slider with a "current/total" counter that is refreshed each time the slide
 * changes.
 */
namespace Planet.Controller.MainMenu.Tips
{
    using Planet.Controller.Shared.AdsTools;
    using Planet.Controller.Slider;
    using Planet.View;
    using Planet.View.MainMenu.Tips;

    internal sealed class TipsController : SliderController, ITipsController
    {
        private readonly ITipsView _view;

        public TipsController(IViewStack viewStack, IAdsToolsController adsToolsController, ITipsView view) : base(viewStack, adsToolsController, view)
        {
            _view = view;
            LastShownSlide = 1;
        }

        public override void ShowView(bool nonStackable)
        {
            // Initialize runs before the base ShowView, then the slide counter is advanced and the
            // slide is shown.
            Initialize(AllowedGameTypes);
            base.ShowView(nonStackable);
            LastShownSlide++;
            SetSlide(false);
        }

        protected override void SetSlide(bool next)
        {
            base.SetSlide(next);
            // The counter is read after base.SetSlide, so it reflects any change made there.
            // Example: 3 and 10 give "3/10".
            _view.SetCountLabelText(string.Format("{0}/{1}", LastShownSlide, TipsCount));
        }
    }
}
