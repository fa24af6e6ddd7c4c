/*
 * Wraps a hotbar view in a controller that forwards the view's clicks, long presses and readiness
 * to its own subscribers and passes inventory updates, colour, anchor and scale calls down to the
 * view. Readiness is tracked in _buttonsCount, which holds int.MinValue until the view reports a
 * button count. That count is replayed to late Ready subscribers. SetOffset clears it and listens
 * for the view's next Ready, because changing the offset makes the view lay its buttons out again.
 * The inventory given to Initialize is reused by every later Update call, so Initialize must come
 * before those calls.
 */
using System;
using Planet.Tools.Extensions;
using Planet.View.Game.HotbarView;
using Planet.View.Shared.ToolButton;
using UnityEngine;
using Uniject;

namespace Planet.Controller.Game.Toolbox.Hotbar
{
    public class HotbarController : ViewController, IHotbarController
    {
        private readonly IHotbarView _view;
        /// <summary>
        /// int.MinValue is the "not ready yet" marker. Any other value is the button count last
        /// reported by the view.
        /// </summary>
        private int _buttonsCount = int.MinValue;
        private Model.Inventory.IInventoryPlayer _inventory;
        public HotbarController(IHotbarView view) : base(view)
        {
            _view = view;
            _view.Ready += ViewOnReady;
            _view.ShowInventoryButtonClicked += ViewOnShowInventoryButtonClicked;
            _view.ToolButtonClicked += ViewOnToolButtonClicked;
            _view.ToolButtonLongPress += ViewOnToolButtonLongPress;
        }

        public UIWidget Widget { get { return _view.Widget; } }

        /// <summary>
        /// Subscribing after the view is already ready fires OnReady at once with the stored count.
        /// Because the replay goes through OnReady, every subscriber present at that moment
        /// receives the count, including earlier ones.
        /// </summary>
        public event Action<int> Ready
        {
            add
            {
                _ready += value;
                if (_buttonsCount != int.MinValue)
                    OnReady(_buttonsCount);
            }
            remove { _ready -= value; }
        }
        public event Action ShowInventoryButtonClicked;
        public event Action<IToolButton> ToolButtonClicked;
        public event Action<IToolButton> ToolButtonLongPress;

        public Rect DeadArea { get { return _view.DeadArea; } }
        public int HotbarWidth { get; private set; }

        public float LocalScale
        {
            // Only the x component is read back, so the scale is treated as uniform.
            get { return _view.GetLocalScale().x; }
            set { _view.SetLocalScale(value); }
        }
        /// <summary>
        /// Builds a new UnityTransform wrapper on every access rather than caching one.
        /// </summary>
        public ITransform InventoryButton { get { return new Uniject.Impl.UnityTransform(_view.InventoryButton.gameObject); } }
        public IToolButton GetToolButton(int index)
        {
            return _view.GetToolButton(index);
        }
        public ITransform GetWorkbenchSlotTransform(int index)
        {
            return _view.GetWorkbenchSlotTransform(index);
        }
        /// <summary>
        /// Drops all outside subscribers before the base release, then hands the view back in the
        /// releasable list so the caller can dispose of it.
        /// </summary>
        public override System.Collections.Generic.IList<Uniject.Interface.IReleasable> Release()
        {
            ShowInventoryButtonClicked = null;
            ToolButtonClicked = null;
            ToolButtonLongPress = null;
            _ready = null;

            var result = base.Release();
            result.Add(_view);
            return result;
        }

        /// <summary>
        /// The inventory reference is replaced on every call, but the view is initialized only
        /// while HotbarWidth is not positive. Later calls just rebind the inventory used by the
        /// Update methods.
        /// </summary>
        public void Initialize(Model.Inventory.IInventoryPlayer inventory)
        {
            _inventory = inventory;
            if (HotbarWidth > 0)
                return;
            HotbarWidth = _view.Initialize(inventory);
        }
        public void Reset()
        {
            _view.Reset();
        }
        /// <summary>
        /// Anchoring is ignored once the view has reported readiness. Only the layout before the
        /// first Ready, or after SetOffset, is affected.
        /// </summary>
        public void SetAnchor(Tools.NGUIExtensions.AnchorAdvanced anchor, Transform blockNameLabelParent)
        {
            if (_buttonsCount != int.MinValue)
                return;
            _view.SetAnchor(anchor, blockNameLabelParent);
            _view.CalculateSize();
        }
        public void SetBlockNameText(string value)
        {
            _view.SetBlockNameText(value);
        }

        public void SetColor(Color hudColor)
        {
            _view.SetColor(hudColor);
        }
        public void SetLeftHandMode(bool isLeftHandMode)
        {
            _view.SetLeftHandMode(isLeftHandMode);
        }
        /// <summary>
        /// Resetting the marker and re-subscribing must happen before _view.SetOffset, so the Ready
        /// raised by the new layout is caught and stored.
        /// </summary>
        public void SetOffset(int offset)
        {
            _buttonsCount = int.MinValue;
            _view.Ready += ViewOnReady;
            _view.SetOffset(offset);
        }
        public void Update(IToolButton toolButton)
        {
            _view.Update(_inventory, toolButton);
        }
        public void UpdateHotbar(int slot, bool selectSlot = true)
        {
            _view.Update(_inventory, slot, selectSlot);
        }
        public void UpdateHotbar()
        {
            _view.Update(_inventory);
        }

        public void DeselectButton(IToolButton button)
        {
            _view.DeselectButton(button);
        }
        public void DeselectAllButtons()
        {
            _view.DeselectAll();
        }

        private void ViewOnShowInventoryButtonClicked()
        {
            OnShowInventoryButtonClicked();
        }
        private void ViewOnToolButtonClicked(IToolButton toolButton)
        {
            OnToolButtonClicked(toolButton);
        }

        protected virtual void ViewOnToolButtonLongPress(IToolButton obj)
        {
            Action<IToolButton> handler = ToolButtonLongPress;
            if (handler != null)
                handler(obj);
        }
        private void OnReady(int buttonsCount)
        {
            var handler = _ready;
            if (handler != null) handler(buttonsCount);
        }
        private void OnShowInventoryButtonClicked()
        {
            var handler = ShowInventoryButtonClicked;
            if (handler != null) handler();
        }
        private void OnToolButtonClicked(IToolButton obj)
        {
            var handler = ToolButtonClicked;
            if (handler != null) handler(obj);
        }

        /// <summary>
        /// Unsubscribes itself so each layout is reported only once. It then stores the count and
        /// forwards it.
        /// </summary>
        private void ViewOnReady(int buttonsCount)
        {
            _view.Ready -= ViewOnReady;
            _buttonsCount = buttonsCount;
            OnReady(buttonsCount);
        }

        private event Action<int> _ready;
    }
}
