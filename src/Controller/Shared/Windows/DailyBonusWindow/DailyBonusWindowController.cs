/*
 * Controller for the daily bonus window. It keeps the latest list of bonus shop items and,
 * whenever data arrives or the window is shown or updated while visible, rebuilds one pooled item
 * view per entry, numbered by day from 1. While shown it pushes the account's bonus time and
 * progress to the view every frame. Clicking an item shows a message with the remaining days and
 * hours until that day's bonus.
 */
using System;
using System.Collections.Generic;
using Planet.Controller.Shared.AdsTools;
using Planet.Model.Options;
using Planet.Service.ModalWindowsService;
using Planet.View;
using Planet.View.Factory;
using Planet.View.Shared.Windows.DailyBonus;
using Uniject.Impl;

namespace Planet.Controller.Shared.Windows.DailyBonusWindow
{
    internal class DailyBonusWindowController : ModalViewController, IDailyBonusWindowController
    {
        private readonly IAccount _account;
        private readonly IPoolableFactory<IDailyBonusItem> _dailyBonusItemsFactory;
        private readonly IDailyBonusWindowView _view;
        private readonly IWindowsService _windowsService;

        /// <summary>
        /// Set on the first Show. After that, Show(false) does nothing, while Show() or Show(true)
        /// still opens the window.
        /// </summary>
        private bool _bonusWasShowed;
        private List<protocol.pShopItem> _dailyBonusItems;

        public DailyBonusWindowController(IViewStack viewStack, IModalViewStack modalViewStack, IDailyBonusWindowView view, IAdsToolsController adsToolsController,
            IPoolableFactory<IDailyBonusItem> dailyBonusItemsFactory, IAccount account, IUnityEventService unityEventService, IWindowsService windowsService)
            : base(viewStack, modalViewStack, adsToolsController, view)
        {
            _view = view;
            _dailyBonusItemsFactory = dailyBonusItemsFactory;
            _account = account;
            _windowsService = windowsService;

            unityEventService.Update += UnityEventServiceOnUpdate;
        }

        public void SetShopData(List<protocol.pShopItem> bonusItems)
        {
            _dailyBonusItems = bonusItems;
            // New data is applied right away only while the window is visible. Otherwise it waits
            // for the next Show.
            if (IsShown)
            {
                Initialize(_dailyBonusItems);
            }
        }

        public void Show(bool forceShow = true)
        {
            if (_bonusWasShowed && !forceShow)
            {
                return;
            }

            _bonusWasShowed = true;
            // Without shop data the window opens with whatever items were built last.
            if (_dailyBonusItems != null)
            {
                Initialize(_dailyBonusItems);
            }

            ShowView();
        }

        public void Update()
        {
            if (IsShown)
            {
                if (_dailyBonusItems != null)
                {
                    Initialize(_dailyBonusItems);
                }
            }
        }

        private void ItemOnClicked(int day)
        {
            // Example: clicking day 5 with progress 2 gives daysRemaining 2, and 1 is passed to
            // the message.
            var daysRemaining = day - _account.RegularBonusProgress - 1;
            // This is the hours part of the TimeSpan, 0 to 23, not the total hours. For a bonus 1
            // day and 3 hours away it is 3, and it goes negative once BonusTime has passed.
            var hoursRemaining = (_account.BonusTime - DateTime.Now).Hours;
            _windowsService.FancyMessageWindowController.ShowFutureBonusMessage(daysRemaining - 1, hoursRemaining);
        }

        private void UnityEventServiceOnUpdate()
        {
            if (IsShown)
            {
                _view.UpdateData(_dailyBonusItems, _account.BonusTime, _account.RegularBonusProgress);
            }
        }

        private void Initialize(List<protocol.pShopItem> bonusItems)
        {
            // Every item handed out earlier is returned to the pool before new ones are taken, so
            // repeated rebuilds reuse views instead of adding more.
            _dailyBonusItemsFactory.PutAll();

            var dailyBonusItems = new List<IDailyBonusItem>();
            for (var i = 0; i < bonusItems.Count; i++)
            {
                var protoItem = bonusItems[i];
                var dailyBonusItem = _dailyBonusItemsFactory.Create();
                // The day number is the 1-based list position: entry 0 is day 1.
                dailyBonusItem.Initialize(_view.ItemsTransform, protoItem.quantity, i + 1);
                // Pooled items can come back still subscribed. Removing the handler first keeps
                // exactly one subscription per item.
                dailyBonusItem.Clicked -= ItemOnClicked;
                dailyBonusItem.Clicked += ItemOnClicked;
                dailyBonusItems.Add(dailyBonusItem);
            }

            _view.Update(dailyBonusItems, _account.BonusTime, _account.RegularBonusProgress);
        }
    }
}
