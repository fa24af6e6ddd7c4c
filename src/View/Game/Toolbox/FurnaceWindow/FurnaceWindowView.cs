/*
 * Drives the furnace window: a palette of inventory slots on the left and three furnace buttons,
 * for source (slot 0), fuel (slot 1) and result (slot 2), laid out in the right section.
 * SetTileEntity binds the furnace and fills the buttons. The furnace's update notifications then
 * refresh one button each and raise NotifySlotUpdated with the stack to preview. Whether source or
 * fuel is selected decides both which list Refresh shows in the palette and which furnace slot
 * palette presses target. On each time tick, once InitializeInterface has run and a furnace is
 * bound, two shutters are scaled to show fuel and smelting progress.
 */
using static Planet.Enums.LangResources;
using Planet.Enums.View;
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
using System;
using System.Collections.Generic;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Game.Toolbox.FurnaceWindow {
  internal class FurnaceWindowView : TileEntityWindowView, IFurnaceWindowView {
    private readonly Planet.Service.Tools.IToolsService _toolsService;
    public event Action<ItemStack, FurnaceButtonType> NotifySlotUpdated;
    [Specify("BackgroundInner/RightSection/Description/Label")]
    private UILabel _description;
    private readonly IToolButton _fuel;
    [Specify("BackgroundInner/RightSection/FurnaceSlots/FireIcon/Shutter")]
    private UISprite _fireShutter;
    [Specify("BackgroundInner/RightSection")]
    private UISprite _rightSection;
    [Specify("BackgroundInner/RightSection/FurnaceSlots")]
    private UISprite _furnaceSlots;
    private IFurnaceTileEntity _furnaceTileEntity;
    private Vector2 _initialFireScale;
    private Vector2 _initialProgressArrowScale;
    private bool _isInitialized;
    [Specify("BackgroundInner/RightSection/FurnaceSlots/ProgressArrow/Shutter")]
    private UISprite _progressArrowShutter;
    private readonly IToolButton _result;
    private readonly IToolButton _source;

    public FurnaceWindowView([Resource("Prefabs/View/Game/Toolbox/FurnaceWindow", ScenePath = "UI Root/Game/Toolbox")]TestableGameObject obj, IUIRootInheritor uiRoot, IHotbarView hotbarView, IToolButtonFactory toolButtonFactory, IToolsService toolsService, ILocalizationService localizationService) : base(obj, uiRoot, hotbarView, toolButtonFactory, localizationService) {
      this._toolsService = toolsService;
      // Each button's Index matches the furnace slot it mirrors, and the switch in the update
      // handler relies on this mapping.
      this._source = toolButtonFactory.CreateToolButton<IToolButton>(new UnityTransform(this._furnaceSlots.gameObject), 0.ToString("0000"), 0);
      this._fuel = toolButtonFactory.CreateToolButton<IToolButton>(new UnityTransform(this._furnaceSlots.gameObject), 1.ToString("0000"), 1);
      this._result = toolButtonFactory.CreateToolButton<IToolButton>(new UnityTransform(this._furnaceSlots.gameObject), 2.ToString("0000"), 2);
      this._fuel.Clicked += (_ => this.ToolButtonOnClicked(this._fuel, FurnaceButtonType.Fuel));
      this._source.Clicked += (_ => this.ToolButtonOnClicked(this._source, FurnaceButtonType.Source));
      this._result.Clicked += (_ => this.ToolButtonOnClicked(this._result, FurnaceButtonType.Result));
      // The scales are read before any tick changes them, so they serve as the full-size reference
      // the tick handler scales from.
      this._initialFireScale = this._fireShutter.GetVector2Scale(false);
      this._initialProgressArrowScale = this._progressArrowShutter.GetVector2Scale(false);
      this._toolsService.TimeController.Tick += this.TimeControllerOnTick;
    }

    private void TimeControllerOnTick() {
      if (!this._isInitialized || !this.Enabled || this._furnaceTileEntity == null)
        return;

      // Progress is the fraction of the process still to run: with FullProcessTime 100 and 25
      // ticks elapsed it is 0.75. The fire shutter's height is the rest of that fraction, 25% of
      // full here, and rises as fuel burns. The arrow shutter's width is the remaining fraction,
      // so it narrows as the item process advances. An inactive process restores the full scale.
      if (this._furnaceTileEntity.FuelBurningProcess.IsActive) {
        var delta = this._toolsService.TimeController.Ticks - this._furnaceTileEntity.FuelBurningProcess.StartProcessTime;
        var burnedTime = this._furnaceTileEntity.FuelBurningProcess.FullProcessTime;
        var progress = (float)(burnedTime - delta) / burnedTime;
        this._fireShutter.SetVector2Scale(this._initialFireScale.x, this._initialFireScale.y - (this._initialFireScale.y * progress));
      } else {
        this._fireShutter.SetVector2Scale(this._initialFireScale);
      }
      if (this._furnaceTileEntity.ItemBurningProcess.IsActive) {
        var delta = this._toolsService.TimeController.Ticks - this._furnaceTileEntity.ItemBurningProcess.StartProcessTime;
        var burnedTime = this._furnaceTileEntity.ItemBurningProcess.FullProcessTime;
        var progress = (float)(burnedTime - delta) / burnedTime;
        this._progressArrowShutter.SetVector2Scale(this._initialProgressArrowScale.x * progress, this._initialProgressArrowScale.y);
      } else {
        this._progressArrowShutter.SetVector2Scale(this._initialProgressArrowScale);
      }
    }

    public void Refresh(List<InventorySlot> fuelContents, List<InventorySlot> sourceContents) {
      // The palette shows the source list while the source button is selected, and the fuel list
      // otherwise.
      this.Palette.Refresh(_source.Selected ? sourceContents : fuelContents);
    }

    public void SetPreviewResult(ItemStack result, string description, bool preview) {
      // A null result leaves the result button as it is. In preview mode the stack is shown with a
      // count of 0 and with 0.33 instead of 1 as the last argument. The description is always
      // replaced.
      if (result != null)
        this._result.Reinitialize(result, preview ? (byte)0 : result.StackSize, preview ? 0.33f : 1);
      this._description.text = description;
    }

    public override void SetTileEntity(ITileEntity tileEntity) {
      this._furnaceTileEntity = (IFurnaceTileEntity)tileEntity;
      // Subscribes to the furnace's updates, then replays them for slots 2, 1 and 0 in that order.
      // The source slot, which decides the preview when the result slot is empty, is therefore
      // handled last.
      this._furnaceTileEntity.NotifyUpdateTileEntity += this.FurnaceTileEntityOnNotifyUpdateTileEntity;
      for (var a = 2; a >= 0; a--)
        this.FurnaceTileEntityOnNotifyUpdateTileEntity(a);
    }

    public override void Close() {
      base.Close();
      // Removes the subscription made in SetTileEntity.
      this._furnaceTileEntity.NotifyUpdateTileEntity -= this.FurnaceTileEntityOnNotifyUpdateTileEntity;
    }

    private void FurnaceTileEntityOnNotifyUpdateTileEntity(int slot) {
      IToolButton button;
      // Slots other than 0 to 2 throw InvalidOperationException. A fuel change only refreshes its
      // own button.
      switch (slot) {
        case 0:
          button = this._source;
          break;
        case 1:
          button = this._fuel;
          break;
        case 2:
          button = this._result;
          break;
        default:
          throw new InvalidOperationException();
      }
      var itemStack = this._furnaceTileEntity[slot];
      if (itemStack != null)
        button.Reinitialize(itemStack, itemStack.StackSize, 1);
      else
        button.Clear();

      // A source change matters only while the result slot is empty. An empty source clears the
      // description and the result preview; otherwise the source stack is announced. A result
      // change announces the result stack, or the source stack, which may be null, once the result
      // slot is empty.
      if (slot == 0 && this._furnaceTileEntity[2] == null) {
        if (this._furnaceTileEntity[0] == null) {
          this._description.text = string.Empty;
          this._result.Clear();
        }
        else {
          this.OnNotifySlotUpdated(this._furnaceTileEntity[0], FurnaceButtonType.Source);
        }
      }
      else if (slot == 2) {
        if (this._furnaceTileEntity[2] == null)
          this.OnNotifySlotUpdated(this._furnaceTileEntity[0], FurnaceButtonType.Source);
        else
          this.OnNotifySlotUpdated(this._furnaceTileEntity[2], FurnaceButtonType.Result);
      }
    }

    protected override void InitializeInterface() {
      // The palette gets MaxInventorySize empty slots, marked changeable.
      this.AddToolButtonsToPalette(new InventorySlot[this.MaxInventorySize], true);

      var windowScaleSize = this.BackgroundInner.GetVector2Scale(false);
      var topToolStripHeight = this.TopStrip.GetVector2WithAnchorsScale().y;
      windowScaleSize.y -= topToolStripHeight;
      // The right section reserves its width plus three small margins, and one more small margin
      // separates it from the item area.
      float rightOfItemsWidth = this._rightSection.width + 3 * Tools.Tools.SmallMargin;
      var leftOfItemsWidth = windowScaleSize.x - (rightOfItemsWidth + Tools.Tools.SmallMargin);
      var leftItemsPanelAreaVector2 = new Vector2(leftOfItemsWidth, windowScaleSize.y);
      // The cell size is only ever raised, to the square size that would tile the left area with
      // exactly ItemsCount cells.
      var targetDesiredCellSize = Mathf.Sqrt(leftItemsPanelAreaVector2.x * leftItemsPanelAreaVector2.y / this.Palette.ItemsCount);
      if (targetDesiredCellSize > this.Palette.CellSize)
        this.Palette.CellSize = targetDesiredCellSize;
      var initialCountInRow = Mathf.FloorToInt(leftItemsPanelAreaVector2.x / this.Palette.CellSize);
      // When not even one column fits, the right-hand reservation is cut to what is left after one
      // cell, three small margins and the scroll bar width. The left area then becomes one cell
      // plus two small margins plus the scroll bar wide, which gives at least one column as long
      // as those widths are not negative.
      if (initialCountInRow < 1) {
        var all = windowScaleSize.x - this.Palette.CellSize - 3 * Tools.Tools.SmallMargin - this.Palette.ScrollBarsXScale;
        var percentage = all / rightOfItemsWidth;

        rightOfItemsWidth *= percentage;

        leftOfItemsWidth = windowScaleSize.x - (rightOfItemsWidth + Tools.Tools.SmallMargin);
        initialCountInRow = Mathf.FloorToInt(leftOfItemsWidth / this.Palette.CellSize);
      }

      this.Palette.Initialize(initialCountInRow);
      this.Palette.ResetPosition();

      var scaleSize = this._furnaceSlots.GetVector2Scale(false);
      var scaleCellSize = this._source.Scale;

      // Positions are in the furnace slots panel's local space around its centre. Source sits in
      // the top-left corner and fuel in the bottom-left, inset by the big margin horizontally and
      // the small margin vertically, and result is centred vertically at the right edge. The
      // button's x scale is also used for the vertical inset.
      var anyPosX = (-scaleSize.x + scaleCellSize.x) * 0.5f + Tools.Tools.BigMargin;
      var anyPosY = (scaleSize.y - scaleCellSize.x) * 0.5f - Tools.Tools.SmallMargin;
      this._source.SetLocalPosition(anyPosX, anyPosY);

      scaleCellSize = this._fuel.Scale;
      anyPosX = (-scaleSize.x + scaleCellSize.x) * 0.5f + Tools.Tools.BigMargin;
      anyPosY = (-scaleSize.y + scaleCellSize.x) * 0.5f + Tools.Tools.SmallMargin;
      this._fuel.SetLocalPosition(anyPosX, anyPosY);

      scaleCellSize = this._result.Scale;
      anyPosX = (scaleSize.x - scaleCellSize.x) * 0.5f - Tools.Tools.BigMargin;
      this._result.SetLocalPosition(anyPosX, 0);

      // Selecting the source starts the window with the palette targeting slot 0. The tick handler
      // stays idle until the flag below is set.
      this.ToolButtonOnClicked(this._source, FurnaceButtonType.Source);

      this._isInitialized = true;
    }

    protected override void PaletteOnToolButtonPressed(IToolButton toolButton, float progress) {
      var index = this._source.Selected ? 0 : 1;
      // A press is ignored when the target slot holds a different item. The count is the pressed
      // stack times progress, rounded up and at least 1: 10 items at progress 0.25 give ceil(2.5)
      // = 3, and progress 0 gives 1.
      if (this._furnaceTileEntity[index] != null && !this._furnaceTileEntity[index].IsItemEqual(toolButton.ItemStack, true))
        return;

      var takeItemStackCount = (byte)Mathf.CeilToInt(toolButton.ItemStack.StackSize * progress);
      if (takeItemStackCount == 0)
        takeItemStackCount = 1;

      this.OnTileEntitySlotClicked(this._furnaceTileEntity, toolButton.Index, takeItemStackCount, false, this._source.Selected ? 0 : 1);
    }

    protected override void UpdateLocalization() {
      this.Label.text = Planet.Enums.LangResources.Survival.Furnace;
    }

    private void OnNotifySlotUpdated(ItemStack itemStack, FurnaceButtonType slot) {
      if (NotifySlotUpdated != null)
        NotifySlotUpdated.Invoke(itemStack, slot);
    }

    /// <summary>
    /// Whole-stack variant used for clicks on the furnace's own buttons. It passes true and -1
    /// where palette presses pass false and the selected slot.
    /// </summary>
    private void OnTileEntitySlotClicked(int index, int count) {
      OnTileEntitySlotClicked(this._furnaceTileEntity, index, count, true, -1);
    }

    private void RemoveAllSelections() {
      this._fuel.Selected = false;
      this._source.Selected = false;
    }

    private void ToolButtonOnClicked(IToolButton toolButton, FurnaceButtonType result) {
      // For source and fuel, a click on a button that is already selected and holds items sends
      // its whole stack; that button then becomes the only selected one, so a first click only
      // selects it. A result click sends the full result stack when there is one. OnUpdated runs
      // in every case.
      if (result == FurnaceButtonType.Source || result == FurnaceButtonType.Fuel) {
        if (toolButton.ItemStack != null && toolButton.Selected)
          this.OnTileEntitySlotClicked(toolButton.Index, toolButton.ItemStack.StackSize);
        this.RemoveAllSelections();
        toolButton.Selected = true;
      }
      else if (this._furnaceTileEntity.Result != null)
        this.OnTileEntitySlotClicked(toolButton.Index, this._furnaceTileEntity.Result.StackSize);
      this.OnUpdated();
    }
  }
}
