/*
 * Shows the player's inventory slots in a palette window whose cell size and column count are
 * fitted to the window the first time its background reports a change. Initialize stores the slot
 * list and refreshes the palette. The one-shot background handler then builds the tool buttons
 * from that stored list, so Initialize is expected to have run before that first change.
 */
using System.Collections.Generic;
using static Planet.Enums.LangResources;
using Planet.Model.Inventory;
using Planet.Model.Map.Item;
using Planet.Service.Localization;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.Tools.NGUIExtensions;
using Planet.View.Factory;
using Planet.View.Game.HotbarView;
using Planet.View.Game.Toolbox;
using Planet.View.Shared.ToolButton;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.Game.Toolbox.InventoryWindowView {
  internal class InventoryWindowView : PaletteToolboxWindowView, IInventoryWindowView {
    private IList<InventorySlot> _items;
    protected bool ChangeableInventorySlots;
    private bool _initialized;

    public InventoryWindowView([Resource("Prefabs/View/Game/Toolbox/InventoryWindow", ScenePath = "UI Root/Game/Toolbox")] TestableGameObject obj, IUIRootInheritor uiRoot, IHotbarView hotbarView, IToolButtonFactory toolButtonFactory,
        ILocalizationService localizationService)
      : base(obj, uiRoot, hotbarView, toolButtonFactory, localizationService) {
      // The handler removes itself on its first call, so sizing runs once per view instance.
      this.Background.onChange += this.BackgroundOnChange;
    }

    public void Initialize(IList<InventorySlot> inventorySlots) {
      this._items = inventorySlots;
      this.Palette.Refresh(inventorySlots);
    }

    public void ResetPosition() {
      this.Palette.ResetPosition();
    }

    protected virtual void BackgroundOnChange() {
      this.Background.onChange -= this.BackgroundOnChange;
      this.CalculateSize();
    }

    public override void Show() {
      // Only the first Show resets the palette position; later shows keep its current position.
      if (!this._initialized) {
        this._initialized = true;
        this.Palette.ResetPosition();
      }

      base.Show();
    }

    protected override void UpdateLocalization() {
      this.Label.text = Planet.Enums.LangResources.Game.Inventory;
    }

    private void CalculateSize() {
      this.AddToolButtonsToPalette(this._items, this.ChangeableInventorySlots);

      // The top strip takes up its own height plus the size of its top anchor offset.
      var topToolStripHeight = this.TopStrip.height + Mathf.Abs(this.TopStrip.topAnchor.absolute);

      // The palette panel's top anchor offset is negated and added to its bottom one, giving the
      // vertical space its anchors take from the inner background.
      var windowScaleSizeHeight = this.BackgroundInner.height - topToolStripHeight -
                                  (-this.Palette.Panel.topAnchor.absolute + this.Palette.Panel.bottomAnchor.absolute);

      var windowScaleSizeWidth = this.BackgroundInner.width -
                                 (Mathf.Abs(this.Palette.Panel.leftAnchor.absolute) +
                                  Mathf.Abs(this.Palette.Panel.rightAnchor.absolute));

      var windowScaleSize = new Vector2(windowScaleSizeWidth, windowScaleSizeHeight);

      // This is the square cell size that tiles the free area with exactly ItemsCount cells: 400
      // by 300 with 12 items gives sqrt(10000) = 100. If the current CellSize is 80, it is raised
      // to 100 and a row holds floor(400 / 100) = 4. A larger CellSize is kept and the row count
      // is taken from it.
      var targetCellSize = Mathf.Sqrt(windowScaleSize.x * windowScaleSize.y / this.Palette.ItemsCount);
      int initialCountInRow;
      if (targetCellSize > this.Palette.CellSize) {
        initialCountInRow = Mathf.FloorToInt(windowScaleSize.x / targetCellSize);
        this.Palette.CellSize = targetCellSize;
      }
      else {
        initialCountInRow = Mathf.FloorToInt(windowScaleSize.x / this.Palette.CellSize);
      }
      this.Palette.Initialize(initialCountInRow);
    }
  }
}
