/*
 * Drives a chat language filter window that holds an "All" item plus one item per language with
 * its own country code. On show, selection is loaded from the stored options, and on a positive
 * close the unselected codes are written back. Items come from a poolable factory that the
 * controller enumerates to reach them, which is why the factory is added to what Release returns.
 * The All item tracks whether every other item is selected, and toggling it sets every item.
 */
using System.Collections.Generic;
using System.Linq;
using Planet.Enums.View;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.View;
using Planet.View.Factory;
using Planet.Service.Options;
using Planet.View.Game.Windows.FilterChatWindow;
using Planet.View.Shared.DropDown.DropDownItem;
using Uniject.Interface;
using Planet.Controller.Shared.AdsTools;
using UnityEngine;

namespace Planet.Controller.Game.HUD.FilterChatWindow
{
    internal class FilterChatWindowController : OffsettableViewController, IFilterChatWindowController
    {
        private readonly IFilterChatItem _allItem;
        private readonly IPoolableFactory<IFilterChatItem> _dropDownItemFactory;
        private readonly IOptionsService _optionsService;
        private readonly IFilterChatWindowView _view;

        public FilterChatWindowController(IViewStack viewStack,
            IAdsToolsController adsToolsController,
            IFilterChatWindowView view,
            IPoolableFactory<IFilterChatItem> dropDownItemFactory,
            IOptionsService optionsService)
            : base(viewStack, adsToolsController, view)
        {
            _view = view;
            _optionsService = optionsService;
            _dropDownItemFactory = dropDownItemFactory;
            // The All item uses SystemLanguage.Unknown as its model.
            _allItem = CreateItem(SystemLanguage.Unknown, "All", "ALL");
            foreach (SystemLanguage systemLanguage in System.Enum.GetValues(typeof (SystemLanguage)))
            {
                Couple<string, string> countryCode = systemLanguage.ToCountryCode();
                // Languages whose code equals Unknown's are skipped. Created items are not stored
                // because they are later reached through the factory.
                if (Equals(countryCode, SystemLanguage.Unknown.ToCountryCode()))
                    continue;
                CreateItem(systemLanguage, countryCode.First, countryCode.Second);
            }
        }

        public override void ShowView(bool nonStackable)
        {
            // Stays true only if every visited item ends up selected.
            bool flag = true;
            foreach (IFilterChatItem filterChatItem

                in _dropDownItemFactory)
            {
                // Options keep the excluded codes, so an item is selected when its code is absent.
                filterChatItem.Selected =
                    !_optionsService.Options.ChatFilterSelectedItems.Contains(filterChatItem.Model.ToCountryCode().First);
                if (!filterChatItem.Selected)
                    flag = false;
            }
            // Set after the loop so it replaces whatever the loop gave the All item.
            _allItem.Selected = flag;
            base.ShowView(nonStackable);
        }

        public override IList<IReleasable> Release()
        {
            IList<IReleasable> objList = base.Release();
            objList.Add(_dropDownItemFactory);
            return objList;
        }

        public override void Close(bool forcibly = false)
        {
            // Other results drop the toggles, and the next ShowView reloads them from options.
            if (_view.Result == WindowButtonType.Positive)
            {
                List<string> unselectedCountryCodes = new List<string>();
                foreach (IFilterChatItem filterChatItem in _dropDownItemFactory)
                {
                    // The All item is skipped so its Unknown code is never stored.
                    if (!filterChatItem.Selected && filterChatItem != _allItem)
                        unselectedCountryCodes.Add(filterChatItem.Model.ToCountryCode().First);
                }
                _optionsService.SetChatFilterSelection(unselectedCountryCodes);
            }
            base.Close(forcibly);
        }

        private IFilterChatItem CreateItem(SystemLanguage code, string name, string sprite = null)
        {
            IFilterChatItem item = _dropDownItemFactory.Create();
            item.Initialize(_view.ItemsTransform, code, name, sprite ?? name);
            item.Selected = true;
            // The handler captures item, so the language argument is ignored.
            item.Clicked += language => ItemOnClicked(item);
            return item;
        }

        private void ItemOnClicked(IFilterChatItem item)
        {
            item.Selected = !item.Selected;
            if (item == _allItem)
            {
                foreach (IFilterChatItem filterChatItem in _dropDownItemFactory)
                {
                    filterChatItem.Selected = item.Selected;
                }
            }
            else
            {
                // For example, reselecting the last cleared language leaves no unselected item, so
                // All turns on.
                _allItem.Selected = _dropDownItemFactory.FirstOrDefault(r => !r.Selected && r != _allItem) == null;
            }
        }
    }
}
