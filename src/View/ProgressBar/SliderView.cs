using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Service.Localization;
using Planet.Tools;
using Planet.Tools.NGUIExtensions;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;

namespace Planet.View.ProgressBar
{
    /// <summary>
    /// Full-screen slider of tips: a tip's picture and text with buttons to the previous and next
    /// tip. A tap on the picture asks for the next tip; the back button acts as escape.
    /// </summary>
    public abstract class SliderView : OffsettableView, ISliderView
    {
        private const string TipsSheetName = "Tips";
        private const string TipSpritePrefix = "Tips/";

        [Specify]
        private UIWidget _widget;

        [Specify("Background")]
        private UISprite _background;

        [Specify("Background/TipSprite")]
        private UISprite _tipSprite;

        [Specify("Background/TipLabel")]
        private UILabel _tipLabel;

        [Specify("Background/PreviousButton")]
        private UIButtonAdv _previousButton;

        [Specify("Background/NextButton")]
        private UIButtonAdv _nextButton;

        protected SliderView(TestableGameObject obj, IUIRootInheritor uiRootInheritor, ILocalizationService localizationService)
            : base(obj, localizationService)
        {
            _widget.SetAnchor(uiRootInheritor.Transform);

            _previousButton.Clicked += () => OnButtonClicked(false);
            _nextButton.Clicked += () => OnButtonClicked(true);
            UIEventListener.Get(_tipSprite.gameObject).onClick += go => OnSpriteClicked();
            BackButton.Clicked += OnEscapePressed;
        }

        public event Action<bool> ButtonClicked;

        public event Action SpriteClicked;

        [Specify("Background/BackButton")]
        protected UIButtonAdv BackButton { get; set; }

        /// <summary>
        /// Shows tip number tipId of the game type: its text from the tips sheet, its picture from
        /// the sprite named after it.
        /// </summary>
        public void SetNextTip(int tipId, GlobalGameType gameType)
        {
            string key = string.Format("{0}_{1}", gameType, tipId);
            _tipLabel.text = LanguageWrapper.Get(key, TipsSheetName);
            _tipSprite.spriteName = TipSpritePrefix + key;
            _tipLabel.enabled = true;
            _tipSprite.enabled = true;
        }

        /// <summary>
        /// Leaves only the background, for a slider with no tip to show.
        /// </summary>
        public void ShowBackground()
        {
            _tipLabel.enabled = false;
            _tipSprite.enabled = false;
            _background.enabled = true;
        }

        protected override List<OriginalAnchor> GetOriginalAnchors(Ads.OffsetDirection offsetDirection)
        {
            return new List<OriginalAnchor> { new OriginalAnchor(_widget, true) };
        }

        private void OnButtonClicked(bool next)
        {
            if (ButtonClicked != null)
            {
                ButtonClicked(next);
            }
        }

        private void OnSpriteClicked()
        {
            if (SpriteClicked != null)
            {
                SpriteClicked();
            }
        }
    }
}
