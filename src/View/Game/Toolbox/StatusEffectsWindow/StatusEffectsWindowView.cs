/*
 * Shows the status effects in two panels. The item containers of both panels are exposed as
 * ITransform, which is the parent type StatusEffectsListItem.Initialize takes. Items starts empty;
 * this class never adds to it and only hands it out. UpdateStatusEffects matches rows to fresh
 * effects by type. The close button goes through escape, and the offsettable base shifts the root
 * widget.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.StatusEffects;
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using Planet.View.Game.Toolbox.StatusEffectsWindow.Components;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Game.Toolbox.StatusEffectsWindow
{
    /// <summary>
    /// Toolbox window listing the player's status effects, good ones in one panel and bad ones in
    /// the other, each row with the time the effect has left.
    /// </summary>
    internal class StatusEffectsWindowView : OffsettableView, IStatusEffectsWindowView
    {
        [Specify]
        private UIWidget _widget;

        [Specify("BackgroundInner/TopStrip/Label")]
        private UILabel _label;

        [Specify("BackgroundInner/TopStrip/CloseButton")]
        private UIButtonAdv _closeButton;

        [Specify("BackgroundInner/PositivePanel")]
        private UIWidget _positivePanel;

        [Specify("BackgroundInner/NegativePanel")]
        private UIWidget _negativePanel;

        [Specify("BackgroundInner/PositivePanel/Items")]
        private GameObject _positiveItems;

        [Specify("BackgroundInner/NegativePanel/Items")]
        private GameObject _negativeItems;

        public StatusEffectsWindowView(
            [Resource("Prefabs/View/Game/Toolbox/StatusEffectsWindow", ScenePath = "UI Root/Game/Toolbox")] TestableGameObject obj,
            IUIRootInheritor uiRoot, ILocalizationService localizationService)
            : base(obj, localizationService)
        {
            _widget.SetUnifiedAnchor(uiRoot.Transform);
            _closeButton.Clicked += OnEscapePressed;
            Items = new List<IStatusEffectsListItem>();
            // Wrapping the raw GameObjects as UnityTransform lets rows be parented without
            // touching Unity types.
            PositiveItems = new UnityTransform(_positiveItems);
            NegativeItems = new UnityTransform(_negativeItems);
        }

        public ITransform PositiveItems { get; private set; }

        public ITransform NegativeItems { get; private set; }

        public List<IStatusEffectsListItem> Items { get; private set; }

        /// <summary>
        /// Both widths are read from the widgets on each access, so they follow the current layout.
        /// </summary>
        public float NegativePanelWidth
        {
            get { return _negativePanel.width; }
        }

        public float PositivePanelWidth
        {
            get { return _positivePanel.width; }
        }

        /// <summary>
        /// Shows the time left on each row whose effect is in the list.
        /// </summary>
        public void UpdateStatusEffects(List<StatusEffect> list)
        {
            // For each row, the first effect of the same type is applied and the inner loop stops.
            // Rows whose Model is null, such as pooled rows, are skipped. A row whose type is
            // missing from the list keeps its last time text. For example, with rows for A and B
            // and a list holding only B, only B's row changes. The cost is rows times effects.
            foreach (IStatusEffectsListItem item in Items)
            {
                foreach (StatusEffect statusEffect in list)
                {
                    if (item.Model != null && statusEffect.Type == item.Model.Type)
                    {
                        item.Update(statusEffect);
                        break;
                    }
                }
            }
        }

        protected override List<OriginalAnchor> GetOriginalAnchors(Ads.OffsetDirection offsetDirection)
        {
            return new List<OriginalAnchor> { new OriginalAnchor(_widget, true) };
        }

        protected override void UpdateLocalization()
        {
            // Only the title is localized here.
            _label.text = LangResources.Survival.StatusEffect;
        }
    }
}
