/*
 * Result is reset to Negative on each Show and by escape; only the ok button sets Positive. A
 * reader checking Result after the window closes therefore sees Positive only when ok closed it.
 * Both buttons and escape leave through the base escape handling. ItemsTransform exposes the items
 * container as ITransform for whoever fills the rows.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Game.Windows.FilterChatWindow
{
    /// <summary>
    /// Window listing the chat languages to tick. Ok keeps the choice; cancel, escape or the close
    /// button drop it. Result tells which one closed the window.
    /// </summary>
    internal class FilterChatWindowView : OffsettableView, IFilterChatWindowView
    {
        [Specify]
        private UIWidget _widget;

        [Specify("TopStrip/Label")]
        private UILabel _label;

        [Specify("Items")]
        private GameObject _items;

        [Specify("OkButton")]
        private UIButtonAdv _okButton;

        [Specify("CancelButton")]
        private UIButtonAdv _cancelButton;

        public FilterChatWindowView([Resource("Prefabs/View/Game/Windows/FilterChatWindow", ScenePath = "UI Root/Game/Windows")] TestableGameObject obj,
            IUIRootInheritor uiRoot, ILocalizationService localizationService)
            : base(obj, localizationService)
        {
            _widget.SetUnifiedAnchor(uiRoot.Transform);
            ItemsTransform = new UnityTransform(_items);
            _okButton.Clicked += () => CloseWith(WindowButtonType.Positive);
            _cancelButton.Clicked += () => CloseWith(WindowButtonType.Negative);
        }

        public ITransform ItemsTransform { get; private set; }

        public WindowButtonType Result { get; private set; }

        public override void Show()
        {
            // The reset comes before showing, so a choice from an earlier showing cannot carry
            // over.
            Result = WindowButtonType.Negative;
            base.Show();
        }

        protected override void OnEscapePressed()
        {
            // The escape key and the close button arrive here, so they always give Negative.
            Result = WindowButtonType.Negative;
            base.OnEscapePressed();
        }

        protected override List<OriginalAnchor> GetOriginalAnchors(Ads.OffsetDirection offsetDirection)
        {
            return new List<OriginalAnchor> { new OriginalAnchor(_widget, true) };
        }

        protected override void UpdateLocalization()
        {
            _okButton.Text = LangResources.Windows.Ok;
            _cancelButton.Text = LangResources.Windows.Cancel;
        }

        /// <summary>
        /// Closing goes the way of escape, which the window's controller answers.
        /// </summary>
        private void CloseWith(WindowButtonType result)
        {
            Result = result;
            // This calls the base method directly because calling the override above would reset
            // Result to Negative and undo an ok.
            base.OnEscapePressed();
        }
    }
}
