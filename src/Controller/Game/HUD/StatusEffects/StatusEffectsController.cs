/*
 * Builds and lays out the HUD row of status effect icons. UpdateStatusEffects returns every pooled
 * item to the factory and creates one item per effect. Reposition then puts positive effects in a
 * top row and negative ones in a row below, with both rows growing leftwards from x = 0. A tick
 * callback every 20 ticks makes items blink when little time is left. Callers read AnchorItem to
 * attach other widgets beside the row. Release drops the tick subscription and hands the factory
 * back for release.
 */
using System.Collections.Generic;
using System.Linq;
using Planet.Model.StatusEffects;
using Planet.Tools.Extensions;
using Planet.Tools.NGUIExtensions;
using Uniject.Interface;
using Planet.View.Factory;
using Planet.View.Game.HUD.StatusEffects;
using Planet.View.Shared.StatusEffectItem;
using Planet.Service.Tools;
using UnityEngine;

namespace Planet.Controller.Game.HUD.StatusEffects
{
    internal class StatusEffectsController : WidgetController, IStatusEffectsController
    {
        #region fields

        private readonly IPoolableFactory<IStatusEffectItem> _statusEffectItemFactory;

        private readonly List<IStatusEffectItem> _items = new List<IStatusEffectItem>();
        private readonly IToolsService _toolsService;

        private readonly IStatusEffectsView _view;
        /// <summary>
        /// Bottom anchor offset: -41 while no items are laid out and -82 otherwise. SetParent
        /// reuses the stored value, so re-anchoring keeps the current height.
        /// </summary>
        private int _bottomAnchorAbsolute = -41;

        #endregion

        #region properties

        public IStatusEffectItem AnchorItem { get; private set; }

        #endregion

        #region .ctor

        public StatusEffectsController(IStatusEffectsView view, IPoolableFactory<IStatusEffectItem> statusEffectItemFactory, IToolsService toolsService) : base(view)
        {
            _view = view;

            _statusEffectItemFactory = statusEffectItemFactory;
            _toolsService = toolsService;
            // Release must unsubscribe with the same handler and interval 20, or the callback
            // keeps firing after release.
            _toolsService.TimeController.SubscribeToTicksCustom(UpdateStatusEffect, 20);
        }

        #endregion

        #region implementation

        public void SetParent(Transform parent)
        {
            // Passes the stored bottom offset, so a call made after Reposition keeps room for the
            // second row.
            SetAnchor(new AnchorAdvanced(parent, new[] { -44, -2, _bottomAnchorAbsolute, -2 }, NGUIExtensions.AnchorRelative.BottomRight));
        }

        public override IList<IReleasable> Release()
        {
            _toolsService.TimeController.UnsubscribeFromTicksCustom(UpdateStatusEffect, 20);
            IList<IReleasable> releasableObjects = base.Release();
            releasableObjects.Add(_statusEffectItemFactory);
            return releasableObjects;
        }

        public void UpdateStatusEffects(List<StatusEffect> statusEffectsList)
        {
            // Pools every old item before rebuilding, so _items always mirrors the new list. An
            // empty list leaves no items, and AnchorItem becomes null.
            _statusEffectItemFactory.PutAll();

            _items.Clear();

            for (int i = 0; i < statusEffectsList.Count; i++)
            {
                IStatusEffectItem statusEffectItem = _statusEffectItemFactory.Create();
                statusEffectItem.Initialize(_view.ItemsTransform, statusEffectsList[i]);
                _items.Add(statusEffectItem);
                _items[i].Update(statusEffectsList[i]);
            }

            Reposition();
        }

        #endregion

        #region private functions

        private void Reposition()
        {
            int positiveXOffset = 0;
            int negativeXOffset = 0;
            for (int i = 0; i < _items.Count; i++)
            {
                int width = _items[i].Width;
                if (_items[i].Model.Positive)
                {
                    _items[i].SetLocalPosition(new Vector3(positiveXOffset, 0f, 0f));
                    // Each positive item moves the next one left by its width plus a 2 px gap. For
                    // example, widths 30 and 20 give x = 0 and x = -32.
                    positiveXOffset -= width + 2;
                }
                else
                {
                    // Negative items sit one item height plus 2 below the positive row, with their
                    // own x offset starting at 0.
                    _items[i].SetLocalPosition(new Vector3(negativeXOffset, -_items[i].Height - 2f, 0f));
                    negativeXOffset -= width + 2;
                }
            }
            // Both offsets stay 0 for an empty list, giving -41. Any laid-out item gives -82. The
            // view's anchor and the stored field are updated together.
            _view.Widget.bottomAnchor.absolute = _bottomAnchorAbsolute = negativeXOffset == 0 && positiveXOffset == 0 ? -41 : -82;

            // Ascending x puts the leftmost item, the one with the most negative x, first.
            var items = _items.OrderBy(i => i.Obj.Transform.LocalPosition.x);
            // Prefers the leftmost negative effect. It falls back to the leftmost positive effect
            // only when there is no negative one, and stays null when there are no items.
            var firstPositive = items.FirstOrDefault(i => !i.Model.Positive);

            if (firstPositive == null)
            {
                firstPositive = items.FirstOrDefault(i => i.Model.Positive);
            }

            AnchorItem = firstPositive;
        }

        private void UpdateStatusEffect()
        {
            // Nothing blinks while the view is hidden.
            if (!_view.IsShown)
                return;

            for (int i = 0; i < _items.Count; i++)
            {
                // Remaining ticks = start + ticksLeft - now. For example, start 1000, left 500,
                // now 1350 gives 150, which is below 200, so the item starts blinking.
                if (_items[i].Model.StartActivateTime + _items[i].Model.TicksLeft - _toolsService.TimeController.Ticks < 200L)
                {
                    _items[i].StartBlinking();
                }
            }
        }

        #endregion
    }
}
