/*
 * Shows the player's status effects in a window, split into positive and negative panels, using
 * pooled list items. Each time tick advances every effect, and every twentieth tick the view is
 * refreshed. UpdateStatusEffects rebuilds the pooled items and lays them out. Release removes the
 * tick subscription.
 */
using System.Collections.Generic;
using Planet.Controller.Shared.AdsTools;
using Planet.Model.StatusEffects;
using Planet.Service.Tools;
using Planet.Tools.Extensions;
using Planet.View;
using Planet.View.Factory;
using Planet.View.Game.Toolbox.StatusEffectsWindow;
using Planet.View.Game.Toolbox.StatusEffectsWindow.Components;
using UnityEngine;
using Uniject.Interface;

namespace Planet.Controller.Game.Toolbox.StatusEffectWindow
{
    public class StatusEffectsWindowController : CraftWindow.ToolboxWindowController, IStatusEffectsWindowController
    {
        private readonly IPoolableFactory<IStatusEffectsListItem> _statusEffectsListItemFactory;
        private readonly IToolsService _toolsService;

        private readonly IStatusEffectsWindowView _view;
        /// <summary>
        /// Holds the caller's list itself, not a copy, so later changes to that list are ticked
        /// too.
        /// </summary>
        private List<StatusEffect> _statusEffects = new List<StatusEffect>();

        public StatusEffectsWindowController(IStatusEffectsWindowView view, IViewStack viewStack, IAdsToolsController adsToolsController,
            IPoolableFactory<IStatusEffectsListItem> statusEffectsListItemFactory, IToolsService toolsService) : base(view, viewStack, adsToolsController)
        {
            _view = view;
            _statusEffectsListItemFactory = statusEffectsListItemFactory;
            _toolsService = toolsService;
            _toolsService.TimeController.Tick += UpdateStatusEffectTime;
        }

        /// <summary>
        /// Runs on every tick. The view is redrawn only when the tick count is a multiple of 20,
        /// such as 20 or 40, so effect state advances more often than it is displayed.
        /// </summary>
        private void UpdateStatusEffectTime()
        {
            for (int i = 0; i < _statusEffects.Count; i++)
            {
                _statusEffects[i].Tick();
            }
            if (_toolsService.TimeController.Ticks % 20 == 0)
                _view.UpdateStatusEffects(_statusEffects);
        }

        /// <summary>
        /// All pooled items go back to the factory and the view list is cleared before rebuilding.
        /// An empty list therefore leaves the window empty and skips the tick and layout.
        /// </summary>
        public void UpdateStatusEffects(List<StatusEffect> statusEffectsList)
        {
            _statusEffects = statusEffectsList;

            _statusEffectsListItemFactory.PutAll();
            _view.Items.Clear();

            if (statusEffectsList.Count == 0)
                return;
            
            for (int i = 0; i < statusEffectsList.Count; i++)
            {
                IStatusEffectsListItem item = _statusEffectsListItemFactory.Create();
                // The effect's Positive flag picks the panel the item is initialized under.
                item.Initialize( statusEffectsList[i].Positive? _view.PositiveItems: _view.NegativeItems, statusEffectsList[i]);
                _view.Items.Add(item);
            }
            // Calls the tick handler once directly, so every effect is ticked one extra time and,
            // on a twentieth tick, the view is refreshed right away.
            UpdateStatusEffectTime();
            Reposition();
        }

        /// <summary>
        /// Walks the items from last to first, stacking each panel downward from y = -1 with 4
        /// units of spacing. For example, if the last positive item is 20 high, it goes to y = -1
        /// and the next positive item up the list goes to -1 - 24 = -25. X is minus half the panel
        /// width.
        /// </summary>
        private void Reposition()
        {
            float posItemsOffset = -1;
            float negItemsOffset = -1;
            for (int i = _view.Items.Count - 1; i >= 0; i--)
            {
                float itemHeight = _view.Items[i].Height;
                if (_view.Items[i].Model.Positive)
                {
                    _view.Items[i].SetParentTransform(_view.PositiveItems.Transform.gameObject);
                    _view.Items[i].SetLocalPosition(new Vector3((-_view.PositivePanelWidth)/2, posItemsOffset, 0));
                    posItemsOffset -= itemHeight + 4f;
                }
                else
                {
                    _view.Items[i].SetParentTransform(_view.NegativeItems.Transform.gameObject);
                    _view.Items[i].SetLocalPosition(new Vector3((-_view.NegativePanelWidth) / 2, negItemsOffset, 0));
                    negItemsOffset -= itemHeight + 4f;
                }
            }
        }

        /// <summary>
        /// The tick subscription is removed first so the handler is not called during teardown. The
        /// pooled-item factory is then handed back for release.
        /// </summary>
        public override IList<IReleasable> Release()
        {
            _toolsService.TimeController.Tick -= UpdateStatusEffectTime;
            var result = base.Release();
            result.Add(_statusEffectsListItemFactory);
            return result;
        }

    }
}
