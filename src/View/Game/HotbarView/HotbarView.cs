/*
 * Builds and drives the game's hotbar: a row of tool buttons whose number depends on the inner
 * background's width, followed by a button that opens the inventory. The buttons are created once,
 * inside the background change handler that CalculateSize or SetOffset attaches, after which the
 * Ready event reports how many were made. Initialize and the Update overloads then fill each
 * button from the main inventory entry that the matching hotbar index points at. Selection is
 * exclusive and is set through SetActiveToolButton, while clicks, long presses and the inventory
 * button are forwarded through public events.
 */
using Planet.Ads;
using static Planet.Enums.LangResources;
using Planet.Model.Inventory;
using Planet.Model.Map.Item;
using Planet.Service.Localization;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.Tools.NGUIExtensions;
using Planet.View.Factory;
using Planet.View.Shared.ToolButton;
using System;
using System.Collections.Generic;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.Game.HotbarView {
  public class HotbarView : View, IHotbarView {
    public event Action<int> Ready;
    public event Action ShowInventoryButtonClicked;
    public event Action<IToolButton> ToolButtonClicked;

    public event Action<IToolButton> ToolButtonLongPress;

    /// <summary>
    /// Screen-space rectangle covering the hotbar background, recomputed each time the background
    /// handler runs.
    /// </summary>
    public Rect DeadArea { get; private set; }

    [Specify("Panel/BlockNameLabel")]
    private UILabel _blockNameLabel;

    [Specify("Panel/BlockNameLabel")]
    private TweenColor _blockNameLabelTweenColor;

    [Specify("Panel/BlockNameLabel")]
    private UIWidget _blockNameLabelWidget;

    [Specify]
    private UISprite _background;

    /// <summary>
    /// Horizontal spacing of one button slot in local units, used both to count how many buttons
    /// fit and to place them.
    /// </summary>
    private const float FullButtonSize = 65.4f;

    /// <summary>
    /// Set on the first run of the background handler and capped at 9; it stays 0 until then.
    /// </summary>
    private int _buttonsCount;

    private UnityEngine.Color _currentColor = UnityEngine.Color.white;

    private readonly IToolButtonFactory _toolButtonFactory;

    private int _lastOffset;
    /// <summary>
    /// Copy of the anchors given to SetAnchor with left and right cleared, used as the base for
    /// vertical offsets.
    /// </summary>
    private AnchorAdvanced _originalAnchors;
    private bool _initialized;

    [Specify("InnerBackground")]
    private UISprite _innerBackground;

    [Specify("InnerBackground/ShowInventoryButton")]
    private UIButtonAdv _showInventoryButton;

    private readonly ITransform _innerBackgroundTransform;

    /// <summary>
    /// Local x of the widget, captured when the buttons are created; SetLeftHandMode mirrors the
    /// widget around it.
    /// </summary>
    private float _initialPositionX;
    private readonly List<IToolButton> _instantiatedButtons = new List<IToolButton>();
    public HotbarView([Resource("Prefabs/View/Game/Toolbox/Hotbar", ScenePath = "UI Root/Game/Toolbox")]TestableGameObject obj, IToolButtonFactory toolButtonFactory, ILocalizationService localizationService) : base(obj, localizationService) {
      this._toolButtonFactory = toolButtonFactory;
      this._innerBackgroundTransform = new UnityTransform(this._innerBackground.gameObject);
      this._showInventoryButton.Clicked += this.ShowInventoryButtonOnClick;
      // This handler is dropped when BackgroundOnChange assigns null to onChange during button
      // creation.
      this._background.onChange += () => this._background.Invalidate(true);
    }

    public Transform InventoryButton {
      get { return this._showInventoryButton.transform; }
    }

    public ITransform GetWorkbenchSlotTransform(int index) {
      return new UnityTransform(this._instantiatedButtons[index].BackgroundsTransform.transform.gameObject);
    }

    public UIWidget Widget {
      get { return this._background; }
    }

    /// <summary>
    /// The handler does not run here; it runs on the next background change after the anchors are
    /// reset.
    /// </summary>
    public void CalculateSize() {
      this._background.ResetAnchors();
      this._background.onChange += this.BackgroundOnChange;
    }



    /// <summary>
    /// An unchanged offset causes no layout change, so the handler is called directly to refresh
    /// DeadArea and raise Ready again. Otherwise the background is moved from the stored original
    /// anchors, and the handler is detached before it is attached so it is never registered twice.
    /// </summary>
    public void SetOffset(int offset) {
      if (offset == this._lastOffset) {
        this.BackgroundOnChange();
        return;
      }

      this._lastOffset = offset;
      this._background.SetVerticalOffset(this._originalAnchors, offset, false, OffsetDirection.Bottom);

      this._background.onChange -= this.BackgroundOnChange;
      this._background.onChange += this.BackgroundOnChange;
    }

    public int Initialize(IInventoryPlayer inventory) {
      // A zero count means BackgroundOnChange has not created the buttons yet. Each button shows
      // the main inventory entry at the slot index that HotBar holds for its position, and is
      // named by that position in four digits (3 becomes "0003"). The first button is selected
      // only on the first call. The returned value is the background width set during creation.
      if (this._buttonsCount == 0)
        SLogger.LogError("HotbarView._buttonsCount == 0 don't use it until it is Ready");
      if (inventory.HotBar.Length < this._buttonsCount - 1)
        SLogger.LogError(SLogger.LogComponents.GUI, "Array count is less than needed");

      for (var i = 0; i < this._instantiatedButtons.Count; i++) {
        var slot = inventory.HotBar[i];
        var itemStack = inventory.MainInventory[slot];
        this._toolButtonFactory.UpdateToolButton(this._instantiatedButtons[i], i.ToString("0000"), new InventorySlot(slot, itemStack), 1.0f, inventory.ChangeableInventory);
      }

      this.Reposition();
      SLogger.Log(SLogger.LogComponents.GUI, () => "HotbarView - Initialize");

      if (!this._initialized) {
        this.SetActiveToolButton(this._instantiatedButtons[0]);
        this._initialized = true;
      }
      return this._background.width;
    }

    public void Reset() {
      // Clears every selection, then selects the first button through the index overload.
      this.DeselectAll();
      if (this._instantiatedButtons.Count > 0) {
        this.SetActiveToolButton(0);
      }
    }

    public void SetColor(UnityEngine.Color color) {
      // An unchanged colour returns early. The buttons and the label gradient take the colour as
      // given, while the label's own colour keeps its current alpha.
      if (this._currentColor == color) {
        return;
      }
      this._blockNameLabel.gradientTop = color;
      this._currentColor = color;
      foreach (var toolButton in this._instantiatedButtons) {
        toolButton.SetColor(color);
      }
      this._blockNameLabel.color = new UnityEngine.Color(color.r, color.g, color.b, this._blockNameLabel.color.a);
    }

    public void SetLeftHandMode(bool isLeftHandMode) {
      // Left-hand mode moves the widget to the negated captured x, mirroring it around the
      // parent's origin.
      this.Widget.cachedTransform.localPosition = new Vector3(isLeftHandMode ? -this._initialPositionX : this._initialPositionX, this.Widget.cachedTransform.localPosition.y);
    }

    public void SetAnchor(AnchorAdvanced anchor, Transform blockNameLabelParent) {
      this._background.SetAnchorAdvanced(anchor);
      this._originalAnchors = new AnchorAdvanced(anchor);
      // Left and right are cleared from the stored copy so that SetOffset only shifts the
      // background vertically.
      this._originalAnchors.Right = this._originalAnchors.Left = null;

      this._blockNameLabelWidget.SetAnchorAdvanced(new AnchorAdvanced(blockNameLabelParent, new[] { 0, 0, 0, 40 },
        NGUIExtensions.AnchorRelative.LeftRightTop));
    }

    public void Update(IInventoryPlayer inventory, IToolButton selectedToolButton) {
      if (inventory.HotBar.Length < this._buttonsCount - 1)
        SLogger.LogError(SLogger.LogComponents.GUI, "Array count is less than needed");
      // Refreshes every button and selects the one whose hotbar slot equals the selected button's
      // Index and holds an item, making it blink. If more than one matches, the last one stays
      // selected, because each selection clears the others.
      for (var a = 0; a < this._buttonsCount; a++) {
        var toolButton = this._instantiatedButtons[a];
        var slot = inventory.HotBar[a];
        var itemStack = inventory.MainInventory[slot];
        this.UpdateToolButton(inventory, a);
        if (itemStack != null && slot == selectedToolButton.Index) {
          this.SetActiveToolButton(toolButton);
          toolButton.Blink();
        }
      }
      this.Reposition();
    }

    public void Update(IInventoryPlayer inventory, int slot, bool selectSlot = true) {
      // Only the first hotbar position that points at the given inventory slot is refreshed and,
      // when requested, selected. If none matches, only the positions are reset.
      for (var i = 0; i < this._buttonsCount; i++) {
        if (slot == inventory.HotBar[i]) {
          this.UpdateToolButton(inventory, i);

          if (selectSlot) {
            var toolButton = this._instantiatedButtons[i];
            this.SetActiveToolButton(toolButton);
          }
          break;
        }
      }
      this.Reposition();
    }

    public void Update(IInventoryPlayer inventory) {
      for (var i = 0; i < this._buttonsCount; i++) {
        this.UpdateToolButton(inventory, i);
      }
      this.Reposition();
    }

    public override IList<IReleasable> Release() {
      this.Ready = null;
      this.ShowInventoryButtonClicked = null;
      this.ToolButtonClicked = null;
      this.ToolButtonLongPress = null;
      // Event subscribers are dropped, and the tool buttons are added to the base class's
      // releasables so they are released together with the view.
      var releasables = base.Release();
      foreach (var toolButton in this._instantiatedButtons) {
        releasables.Add(toolButton);
      }
      return releasables;
    }

    public override void Show() {
      base.Show();
      this.Widget.ResetAndUpdateAnchors();
      this.Widget.Update();
    }

    public override void Close() {
      this._blockNameLabel.text = string.Empty;
      base.Close();
    }

    private void ShowInventoryButtonOnClick() {
      this.OnShowInventoryButtonClicked();
    }

    private void ToolButtonOnClicked(IToolButton toolButton) {
      // Listeners run first, so the name label is shown only if they leave the button selected.
      this.OnToolButtonClicked(toolButton);

      if (toolButton.Selected && toolButton.ItemStack != null) {
        this.SetBlockNameText(toolButton.ItemStack.ItemName);
      }
    }

    private void ToolButtonOnLongPress(IToolButton toolButton) {
      if (this.ToolButtonLongPress != null) {
        this.ToolButtonLongPress(toolButton);
      }
    }

    protected virtual void OnReady(int buttonsCount) {
      if (this.Ready != null)
        this.Ready(buttonsCount);
    }

    private void BackgroundOnChange() {
      // With no buttons yet, this creates them; later runs only refresh the dead area and raise
      // Ready. The count is how many 65.4-unit slots fit in the inner background at the current x
      // scale, minus one kept for the inventory button: a width of 700 at scale 1 gives
      // floor(10.7) - 1 = 9.
      if (this._instantiatedButtons.Count == 0) {
        this._buttonsCount = Mathf.FloorToInt(this._innerBackground.width / (FullButtonSize * this.GetLocalScale().x)) - 1;
        if (this._buttonsCount > 9) {
          this._buttonsCount = 9;
        }

        // Clearing onChange drops every handler. Detaching the left and right anchors stops them
        // from overriding the width set below.
        this._background.onChange = null;
        this._background.rightAnchor.target = null;
        this._background.leftAnchor.target = null;
        this._initialPositionX = this.Widget.cachedTransform.localPosition.x;

        for (var i = 0; i < this._buttonsCount; i++) {
          var toolButton = this._toolButtonFactory.CreateToolButton<IToolButton>(this._innerBackgroundTransform, i.ToString("0000"), new InventorySlot(i));
          toolButton.SetColor(this._currentColor);
          this._instantiatedButtons.Add(toolButton);
          toolButton.Clicked += this.ToolButtonOnClicked;
          toolButton.LongPress += this.ToolButtonOnLongPress;
        }
        this.Reposition();
        // The width covers the buttons plus the inventory button, each 65.4 wide, adjusted by the
        // inner background's horizontal anchor offsets; nine buttons give floor(654 plus that
        // adjustment).
        var width = Mathf.FloorToInt((this._instantiatedButtons.Count + 1) * FullButtonSize + (this._innerBackground.leftAnchor.absolute - this._innerBackground.rightAnchor.absolute));
        this._background.width = width;
      }
      this.SetDeadArea();

      this.OnReady(this._buttonsCount);
    }

    private void SetDeadArea() {
      // The rectangle is centred horizontally on the background's screen position and extends up
      // from it, with its size scaled by the parent's x scale.
      var screenPosition = this._background.anchorCamera.WorldToScreenPoint(this._background.transform.position);
      var size = this._background.GetVector2Scale(true) * this.Obj.Transform.Parent.LocalScale.x;
      this.DeadArea = new Rect(screenPosition.x - size.x * 0.5f, screenPosition.y, size.x, size.y);
    }

    public void DeselectAll() {
      for (var i = 0; i < this._instantiatedButtons.Count; i++) {
        if (this._instantiatedButtons[i].Selected)
          this._instantiatedButtons[i].Selected = false;
      }
    }

    public IToolButton GetToolButton(int pos) {
      // Positions past the end return the last button: with 9 buttons, position 12 gives index 8.
      if (pos > this._instantiatedButtons.Count - 1)
        return this._instantiatedButtons[this._instantiatedButtons.Count - 1];
      return this._instantiatedButtons[pos];
    }

    private void Reposition() {
      // Button centres sit one slot apart, starting half a slot in at 32.7, then 98.1 and so on.
      // The inventory button takes the next centre after the last button, which is 621.3 with nine
      // buttons.
      var startX = HotbarView.FullButtonSize / 2.0f;
      foreach (var toolButton in this._instantiatedButtons) {
        toolButton.SetLocalPosition(startX);
        startX += HotbarView.FullButtonSize;
      }
      this._showInventoryButton.SetLocalPositionX(startX);
    }

    private void SetActiveToolButton(IToolButton toolButton) {
      this.DeselectAll();
      toolButton.Selected = true;
    }

    private void SetActiveToolButton(int index) {
      // The first empty button is used only for negative indexes; non-negative ones go through
      // GetToolButton and are clamped to the last button. The warning fires only when the index is
      // negative and every button holds an item.
      IToolButton best = null;
      for (var i = 0; i < this._instantiatedButtons.Count; i++) {
        var toolButton = this._instantiatedButtons[i];
        if (toolButton.ItemStack == null) {
          best = toolButton;
          break;
        }
      }

      var the = index > -1 ? this.GetToolButton(index) : best;
      if (the != null)
        this.SetActiveToolButton(the);
      else
        SLogger.LogWarning(SLogger.LogComponents.GUI, () => "Invalid hotkey index");
    }

    public void DeselectButton(IToolButton button) {
      if (button == null)
        return;

      button.Selected = false;
    }
    
    public void SetBlockNameText(string value) {
      this._blockNameLabel.text = value;
      // Each new name restarts the label's colour tween from its beginning.
      this._blockNameLabelTweenColor.ResetToBeginning();
      this._blockNameLabelTweenColor.Play(true);
    }

    private void UpdateToolButton(IInventoryPlayer inventory, int i) {
      // Uses the same naming and slot mapping as Initialize, applied to a single hotbar position.
      this._toolButtonFactory.UpdateToolButton(this._instantiatedButtons[i], i.ToString("0000"), new InventorySlot(inventory.HotBar[i], inventory.MainInventory[inventory.HotBar[i]]), 1.0f, inventory.ChangeableInventory);
    }

    private void OnShowInventoryButtonClicked() {
      if (this.ShowInventoryButtonClicked != null)
        this.ShowInventoryButtonClicked();
    }

    private void OnToolButtonClicked(IToolButton obj) {
      if (this.ToolButtonClicked != null)
        this.ToolButtonClicked(obj);
    }
  }
}
