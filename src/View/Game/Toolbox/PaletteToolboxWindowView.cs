/*
 * Wraps a palette grid in a toolbox window. The window's root widget follows the UI root, and its
 * background is pinned to the hotbar's top edge. The constructor relays the palette's tap and
 * long-press events through this window's own events and sends the close button into the base
 * escape handling. Subclasses fill the grid through AddToolButtonsToPalette. Release takes the
 * handlers off the palette and drops this window's subscribers before the base release runs.
 */
using System;
using System.Collections.Generic;
using Planet.Model.Inventory;
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using Planet.View.Factory;
using Planet.View.Game.HotbarView;
using Planet.View.Shared.ToolButton;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using PaletteGrid = Planet.View.Shared.Palette.Palette;

namespace Planet.View.Game.Toolbox
{
    /// <summary>
    /// Toolbox window built around a palette of inventory buttons. The window fills the screen
    /// above the hotbar; its close button acts as escape. Taps and long presses on the palette's
    /// buttons are reported.
    /// </summary>
    internal abstract class PaletteToolboxWindowView : OffsettableView, IPaletteToolboxWindowViewBase
    {
        [Specify]
        private UIWidget _widget;

        [Specify("Background")]
        protected UIWidget Background;

        [Specify("BackgroundInner")]
        protected UIWidget BackgroundInner;

        [Specify("BackgroundInner/TopStrip")]
        protected UIWidget TopStrip;

        [Specify("BackgroundInner/TopStrip/Label")]
        protected UILabel Label;

        [Specify("BackgroundInner/TopStrip/CloseButton")]
        private UIButtonAdv _closeButton;

        [Specify("BackgroundInner/Palette", CreateIfMissing = true)]
        protected PaletteGrid Palette;

        protected PaletteToolboxWindowView(TestableGameObject obj, IUIRootInheritor uiRoot, IHotbarView hotbarView,
            IToolButtonFactory toolButtonFactory, ILocalizationService localizationService)
            : base(obj, localizationService)
        {
            // The root widget spans the UI root, while the background is given its own anchor on
            // the next line.
            _widget.SetUnifiedAnchor(uiRoot.Transform);
            // The window stands on the hotbar, so the hotbar stays in sight.
            Background.SetUnifiedAnchor(hotbarView.Widget.cachedTransform, new[] { 0, 0, 0, 0 }, NGUIExtensions.AnchorRelative.LeftRightTop);

            // This runs in the base constructor, so the factory is already set before any subclass
            // constructor can add buttons.
            Palette.SetToolButtonFactory(toolButtonFactory);
            // The palette's handlers are private relays, so listeners subscribe to this window and
            // never to the palette itself.
            Palette.ToolButtonClicked += PaletteOnToolButtonClicked;
            Palette.ToolButtonLongPressed += PaletteOnToolButtonLongPressed;
            // The close button takes the same path as the escape key, so closing needs no handling
            // of its own.
            _closeButton.Clicked += OnEscapePressed;
        }

        public event Action<IToolButton> ToolButtonClicked;

        public event Action<IToolButton> ToolButtonLongPressed;

        public override IList<IReleasable> Release()
        {
            // Taking the relays off the palette keeps a released window from raising events.
            // Clearing the public events drops the references it holds to its listeners.
            Palette.ToolButtonClicked -= PaletteOnToolButtonClicked;
            Palette.ToolButtonLongPressed -= PaletteOnToolButtonLongPressed;
            ToolButtonClicked = null;
            ToolButtonLongPressed = null;
            return base.Release();
        }

        /// <summary>
        /// Fills the palette with a button for each slot.
        /// </summary>
        protected void AddToolButtonsToPalette(IList<InventorySlot> inventorySlots, bool changeable)
        {
            Palette.AddButtons(inventorySlots, changeable);
        }

        /// <summary>
        /// Whatever the direction, the root widget is the one anchor the base shifts.
        /// </summary>
        protected override List<OriginalAnchor> GetOriginalAnchors(Ads.OffsetDirection offsetDirection)
        {
            return new List<OriginalAnchor> { new OriginalAnchor(_widget, true) };
        }

        private void PaletteOnToolButtonClicked(IToolButton toolButton)
        {
            // The null check makes a tap a no-op when nobody listens. The long-press relay below
            // works the same way.
            if (ToolButtonClicked != null)
            {
                ToolButtonClicked(toolButton);
            }
        }

        private void PaletteOnToolButtonLongPressed(IToolButton toolButton)
        {
            if (ToolButtonLongPressed != null)
            {
                ToolButtonLongPressed(toolButton);
            }
        }
    }
}
