/*
 * Drives a brewing window that shows one brewing tile entity's source, fuel and three result slots
 * beside a palette of the player's inventory. The constructor builds the five slot buttons and
 * hooks a per-frame update. The update animates the fire bar, the progress arrow and the bubble
 * from the entity's burn and brewing state. Slot clicks select a slot, and palette presses then
 * send items into the selected slot through the base class's slot-click event. The entity's
 * slot-change notifications keep the buttons and the description label in step with the model.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Entity.TileEntity;
using Planet.Model.Inventory;
using Planet.Model.Map.Item;
using Planet.Service.Localization;
using Planet.Service.Tools;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.Tools.NGUIExtensions;
using Planet.View.Factory;
using Planet.View.Game.HotbarView;
using Planet.View.Game.Toolbox.ChestWindow;
using Planet.View.Shared.ToolButton;
using Planet.View.UIRootInheritor;
using UnityEngine;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;

namespace Planet.View.Game.Toolbox.BrewingWindow
{
    internal class BrewingWindowView : TileEntityWindowView, IBrewingWindowView
    {
        /// <summary>
        /// Number of result slots; it sizes `_results` and spaces the result buttons along the
        /// bottom of the brewing area.
        /// </summary>
        protected const int ResultCount = 3;
        #region Resources

        [Specify("BackgroundInner/RightSection/Description/Label")]
        private UILabel _description;

        [Specify("BackgroundInner/RightSection/BrewingSlots")]
        private UISprite _brewingSlots;

        [Specify("BackgroundInner/RightSection")]
        private UISprite _rightSection;

        [Specify("BackgroundInner/RightSection/BrewingSlots/PipeAndFire/Pipe/PipeFired")]
        private UISprite _pipeFired;

        [Specify("BackgroundInner/RightSection/BrewingSlots/PipeAndFire/Bar/Progress")]
        private UISprite _fireShutter;

        [Specify("BackgroundInner/RightSection/BrewingSlots/ProgressArrow/Shutter")]
        private UISprite _progressArrowShutter;

        [Specify("BackgroundInner/RightSection/BrewingSlots/PipeAndFire/Bubble/BubbleProgress")]
        private UISprite _bubbleProgressShutter;

        [Specify("BackgroundInner/RightSection/BrewingSlots/PipeAndFire/Bubble")]
        private UISprite _bubble;

        #endregion

        /// <summary>
        /// Set by `SetTileEntity`; the update loop does nothing while it is null.
        /// </summary>
        private IBrewingTileEntity _entity;
        /// <summary>
        /// Prefab sizes captured in the constructor; every animated scale below is a fraction of
        /// these, so the bars never grow past their design size.
        /// </summary>
        private Vector2 _initialProgressArrowScale;
        private Vector2 _initialFireScale;
        private Vector2 _initialBubbleProgressShutterScale;

        private readonly IToolButton _fuel;
        private readonly IToolButton _source;

        private readonly IToolsService _toolsService;
        private readonly IUnityEventService _eventService;

        private readonly IToolButton[] _results = new IToolButton[ResultCount];
        private readonly List<IToolButton> _toolButtons = new List<IToolButton>();

        /// <summary>
        /// Index of the selected brewing slot, or -1 when none is selected; palette presses are
        /// ignored at -1.
        /// </summary>
        private int _selectedSlot = -1;
        /// <summary>
        /// Fill fraction of the bubble animation, kept in the range 0 to 1 and reset each time it
        /// reaches 1.
        /// </summary>
        private float _currentBubbleProgress;
        /// <summary>
        /// Becomes true only at the end of `InitializeInterface`, so the update loop never animates
        /// a layout that has not been built.
        /// </summary>
        private bool _isInitialized;

        public BrewingWindowView(
            [Resource("Prefabs/View/Game/Toolbox/BrewingWindow",
                 ScenePath = "UI Root/Game/Toolbox")] TestableGameObject obj,
            IUIRootInheritor uiRoot,
            IHotbarView hotbarView,
            IToolButtonFactory toolButtonFactory,
            IToolsService toolsService,
            IUnityEventService eventService,
            ILocalizationService localizationService)
            : base(obj, uiRoot, hotbarView, toolButtonFactory, localizationService)
        {
            _toolsService = toolsService;
            _eventService = eventService;

            // Each button is named by its slot number padded to four digits (slot 3 becomes
            // "0003") and carries that number as its index.
            _source = toolButtonFactory.CreateToolButton<IToolButton>(
                new UnityTransform(_brewingSlots.gameObject), ((int)ItemSlotNames.Source).ToString("0000"),
                (int)ItemSlotNames.Source);
            // `_toolButtons` is indexed by entity slot number in
            // `BrewingTileEntityOnNotifyUpdateTileEntity`, so its order (source, the results, then
            // fuel) must match the slot numbering.
            _toolButtons.Add(_source);

            _fuel = toolButtonFactory.CreateToolButton<IToolButton>(
                new UnityTransform(_brewingSlots.gameObject), ((int)ItemSlotNames.Fuel).ToString("0000"),
                (int)ItemSlotNames.Fuel);

            _source.Clicked += ToolButtonOnClicked;
            _fuel.Clicked += ToolButtonOnClicked;

            for (int i = 0; i < ResultCount; i++)
            {
                IToolButton resultButton = toolButtonFactory.CreateToolButton<IToolButton>(
                    new UnityTransform(_brewingSlots.gameObject), ((int)ItemSlotNames.Result1 + i).ToString("0000"),
                    (int)ItemSlotNames.Result1 + i);
                resultButton.Clicked += ToolButtonOnClicked;
                _results[i] = resultButton;
                _toolButtons.Add(resultButton);
            }

            _toolButtons.Add(_fuel);

            _initialProgressArrowScale = _progressArrowShutter.GetVector2Scale();
            _initialFireScale = _fireShutter.GetVector2Scale();
            _initialBubbleProgressShutterScale = _bubbleProgressShutter.GetVector2Scale();

            _description.text = string.Empty;

            // Runs every frame until `Release` removes the handler.
            _eventService.Update += EventServiceOnUpdate;
        }

        private void EventServiceOnUpdate()
        {
            if (!_isInitialized || !Enabled || _entity == null)
            {
                return;
            }

            if (_entity.IsBurningActive)
            {
                if (!_pipeFired.enabled)
                {
                    _pipeFired.enabled = true;
                }

                if (!_fireShutter.enabled)
                {
                    _fireShutter.enabled = true;
                }

                // The fire shutter's width follows the fuel burn fraction; for example, 0.4 gives
                // 40% of the initial width.
                _fireShutter.SetVector2Scale(_initialFireScale.x * _entity.FuelBurningProcess, _initialFireScale.y);
            }
            else
            {
                // With no fuel burning, the fire sprites are hidden and the bubble is emptied.
                _fireShutter.SetVector2Scale(_initialFireScale);
                _pipeFired.enabled = false;
                _fireShutter.enabled = false;
                _bubbleProgressShutter.SetVector2Scale(0, _initialBubbleProgressShutterScale.y);
            }

            if (_entity.BrewingProcess.IsActive)
            {
                // Elapsed ticks since brewing started. With a full time of 100 ticks and 25
                // elapsed, progress is 0.75, so the arrow shutter keeps 75% of its height and
                // shrinks as brewing advances.
                float currentTime = _toolsService.TimeController.Ticks - _entity.BrewingProcess.StartProcessTime;
                float fullTime = _entity.BrewingProcess.FullProcessTime;
                float progress = (fullTime - currentTime) / fullTime;
                _progressArrowShutter.SetVector2Scale(_initialProgressArrowScale.x,
                    _initialProgressArrowScale.y * progress);
                _bubbleProgressShutter.SetVector2Scale(_initialBubbleProgressShutterScale.x * _currentBubbleProgress,
                    _initialBubbleProgressShutterScale.y);

                // Each frame adds 0.02, so the bubble fills in about 50 frames and then restarts
                // from empty; the clamp keeps float drift from going past 1.
                _currentBubbleProgress = MathU.Clamp(_currentBubbleProgress + 0.02f, 0, 1);
                if (MathU.Approximately(_currentBubbleProgress, 1))
                {
                    _currentBubbleProgress = 0;
                }
            }
            else
            {
                // When no brewing is active, the arrow returns to full size and the bubble ends
                // empty.
                _progressArrowShutter.SetVector2Scale(_initialProgressArrowScale);
                _bubbleProgressShutter.SetVector2Scale(_initialBubbleProgressShutterScale);

                _bubbleProgressShutter.SetVector2Scale(0, _initialBubbleProgressShutterScale.y);
            }
        }

        /// <summary>
        /// Refreshes the palette with the list that belongs to the selected slot kind; if no slot
        /// is selected, the palette is left as it is.
        /// </summary>
        public void Refresh(
            List<InventorySlot> fuelContents,
            List<InventorySlot> sourceContents,
            List<InventorySlot> resultContents)
        {
            if (_fuel.Selected)
            {
                Palette.Refresh(fuelContents);
            }
            else if (_source.Selected)
            {
                Palette.Refresh(sourceContents);
            }
            else
            {
                // All result slots share one content list, so the first selected result button is
                // enough.
                foreach (IToolButton resultButton in _results)
                {
                    if (resultButton.Selected)
                    {
                        Palette.Refresh(resultContents);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs once, when the background first changes, and lays out the palette and the brewing
        /// slots to fit the window.
        /// </summary>
        protected override void InitializeInterface()
        {
            AddToolButtonsToPalette(new InventorySlot[MaxInventorySize], true);

            Vector2 background = BackgroundInner.GetVector2Scale();
            float topStripY = TopStrip.GetVector2WithAnchorsScale().y;
            // Height available to the palette: the inner background minus the top strip.
            background.y -= topStripY;

            // The right section takes its width plus three small margins, and the palette gets the
            // rest less one margin.
            float rightSectionXScale = _rightSection.width + 3 * Tools.Tools.SmallMargin;
            float paletteXScale = background.x - (rightSectionXScale + Tools.Tools.SmallMargin);
            Vector2 optimalPaletteScale = new Vector2(paletteXScale, background.y);
            // Side length of square cells that would divide the palette area evenly among all
            // items. For example, 300×200 with 40 items gives sqrt(1500) ≈ 38.7.
            float optimalCellSize = MathU.Sqrt(optimalPaletteScale.x *
                                               optimalPaletteScale.y /
                                               Palette.ItemsCount);

            // The cell size is only ever enlarged here, never shrunk below the palette's current
            // size.
            if (optimalCellSize > Palette.CellSize)
            {
                Palette.CellSize = optimalCellSize;
            }

            // Column count that fits the palette width.
            int width = MathU.FloorToInt(optimalPaletteScale.x / Palette.CellSize);
            // If not even one column fits, the right section is scaled down so one cell, the
            // margins and the scroll bar fit, and the width is recomputed.
            if (width < 1)
            {
                float actualWidth = background.x - Palette.CellSize -
                                    3 * Tools.Tools.SmallMargin -
                                    Palette.ScrollBarsXScale;
                float widthScale = actualWidth / rightSectionXScale;
                rightSectionXScale *= widthScale;
                paletteXScale = background.x - (rightSectionXScale + Tools.Tools.SmallMargin);
                width = MathU.FloorToInt(paletteXScale / Palette.CellSize);
            }

            Palette.Initialize(width);
            Palette.ResetPosition();

            // Init BrewingSlots
            Vector2 fireScale = _brewingSlots.GetVector2Scale();
            float x;
            float y;

            // Fuel position
            Vector2 buttonScale = _source.Scale;
            // Fuel sits in the top-left corner of the brewing area, inset by a big margin. The
            // button's width is used for both axes, so the button is treated as square.
            x = (-fireScale.x + buttonScale.x) * 0.5f + Tools.Tools.BigMargin;
            y = (fireScale.y - buttonScale.x) * 0.5f - Tools.Tools.BigMargin;
            _fuel.SetLocalPosition(x, y);

            // Source position
            _source.SetLocalPosition(0, 0);

            // Result position
            y = (-fireScale.y + buttonScale.x) * 0.5f + Tools.Tools.BigMargin;
            // Results are spaced one third of the area's width apart. With a width of 300, the
            // multipliers -1, 0 and 1 give x = -100+m, 0 and 100-m, where m is the small margin.
            int fragment = (int)(fireScale.x / ResultCount);
            int c = 0, multiplier = -1;
            while (c < ResultCount)
            {
                x = fragment * multiplier - Tools.Tools.SmallMargin * multiplier;
                _results[c].SetLocalPosition(x, y);
                c++;
                multiplier++;
            }

            _isInitialized = true;
        }

        /// <summary>
        /// Moves items from the pressed palette button into the selected brewing slot.
        /// </summary>
        protected override void PaletteOnToolButtonPressed(IToolButton button, float progress)
        {
            if (_selectedSlot == -1)
            {
                return;
            }
            // Allowed when the slot is empty, or when it holds the same stackable item and is the
            // fuel or source slot; result slots accept only into an empty slot.
            if (_entity[_selectedSlot] == null ||
                (_entity[_selectedSlot].IsItemEqual(button.ItemStack, true) &&
                 _entity[_selectedSlot].IsStackable && (_fuel.Selected || _source.Selected)))
            {
                // Takes a share of the stack given by the press progress, rounded up. A stack of
                // 10 at 0.25 gives ceil(2.5) = 3, and the count is never below 1.
                byte count = (byte)MathU.CeilToInt(button.ItemStack.StackSize * progress);
                if (count == 0)
                {
                    count = 1;
                }
                OnTileEntitySlotClicked(_entity, button.Index, count, false, _selectedSlot);
            }
        }

        /// <summary>
        /// Binds the window to an entity, subscribes to its slot changes and fills the buttons from
        /// its current contents.
        /// </summary>
        public override void SetTileEntity(ITileEntity tileEntity)
        {
            _entity = (BrewingTileEntity)tileEntity;
            _entity.NotifyUpdateTileEntity += BrewingTileEntityOnNotifyUpdateTileEntity;

            // Walks the five slots (source, fuel and three results) so each button starts out
            // matching the entity.
            for (int c = 0; c < 5; c++)
            {
                BrewingTileEntityOnNotifyUpdateTileEntity(c);
            }

            _bubbleProgressShutter.SetVector2Scale(0, _initialBubbleProgressShutterScale.y);
        }

        private void BrewingTileEntityOnNotifyUpdateTileEntity(int slot)
        {
            // Mirrors one entity slot onto its button, and refreshes the description when that
            // slot is the selected one.
            IToolButton button = _toolButtons[slot];
            ItemStack itemStack = _entity[slot];
            if (slot == _selectedSlot)
            {
                UpdateDescription(itemStack, _selectedSlot);
            }
            if (itemStack != null)
            {
                button.Reinitialize(itemStack, itemStack.StackSize, 1);
            }
            else
            {
                button.Clear();
            }
        }

        private void RemoveAllSelections()
        {
            _selectedSlot = -1;
            foreach (IToolButton button in _toolButtons)
            {
                button.Selected = false;
            }
        }

        /// <summary>
        /// Clicking a slot that is already selected and holds items sends the whole stack to the
        /// player inventory (target -1), and the description then shows the slot as empty. Any
        /// click leaves exactly this slot selected and raises `Updated`.
        /// </summary>
        private void ToolButtonOnClicked(IToolButton toolButton)
        {
            ItemStack tileEntityItemStack = toolButton.ItemStack;
            if (tileEntityItemStack != null && toolButton.Selected)
            {
                OnTileEntitySlotClicked(_entity, toolButton.Index, toolButton.ItemStack.StackSize, true, -1);
                tileEntityItemStack = null;
            }

            RemoveAllSelections();

            toolButton.Selected = true;
            _selectedSlot = toolButton.Index;
            UpdateDescription(tileEntityItemStack, _selectedSlot);
            OnUpdated();
        }

        /// <summary>
        /// Result slots show the item's name, or a generic result label when empty. Any other slot
        /// number leaves the label unchanged.
        /// </summary>
        protected void UpdateDescription(ItemStack itemStack, int slot)
        {
            switch (slot)
            {
                case (int)ItemSlotNames.Source:
                    _description.text = LangResources.Brewing.Ingredient;
                    break;
                case (int)ItemSlotNames.Result1:
                case (int)ItemSlotNames.Result2:
                case (int)ItemSlotNames.Result3:
                    _description.text = itemStack != null ? itemStack.ItemName : LangResources.Brewing.Result;
                    break;
                case (int)ItemSlotNames.Fuel:
                    _description.text = LangResources.Brewing.Fuel;
                    break;
            }
        }

        public override IList<IReleasable> Release()
        {
            // Removes the per-frame handler added in the constructor before the base class
            // releases the view.
            _eventService.Update -= EventServiceOnUpdate;
            return base.Release();
        }

        public override void Close()
        {
            base.Close();
            // Stops listening to the entity; `SetTileEntity` subscribes again on the next open.
            _entity.NotifyUpdateTileEntity -= BrewingTileEntityOnNotifyUpdateTileEntity;
        }
    }
}
