/*
 * Show copies the room's template id and both privileges into working fields; tile taps and
 * drop-down picks then change only those fields, and the room itself is untouched until Save
 * copies them back. Template tiles should be added through SetTemplateItem before Show, so that
 * the room's template can be highlighted. The two access drop-downs are rebuilt on every Show,
 * each from its own factory, and opening one closes the other.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Service.Localization;
using Planet.Tools.Extensions;
using Planet.Tools.NGUIExtensions;
using Planet.Tools.Pool;
using Planet.View.Factory;
using Planet.View.Shared.DropDown;
using Planet.View.Shared.DropDown.DropDownItem;
using protocol;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.OwnedRooms
{
    /// <summary>
    /// Part of the owned-rooms window that creates a room or edits one: its name, its map
    /// template and who may join and edit it. Save writes the fields into the room it was shown
    /// with and hands that room back through Saved.
    /// </summary>
    public class CreateOwnedRoomPartialView : View, ICreateOwnedRoomPartialView
    {
        /// <summary>
        /// Horizontal distance between two template tiles.
        /// </summary>
        private const float TemplateSpacing = 110f;

        [Specify("NameInput")]
        private UIInput _nameInput;

        [Specify("Templates")]
        private GameObject _templatesParent;

        [Specify("JoinAccessDropDown")]
        private DropDown<string> _joinAccessDropDown;

        [Specify("EditAccessDropDown")]
        private DropDown<string> _editAccessDropDown;

        [Specify("SaveButton")]
        private UIButtonAdv _saveButton;

        private readonly IPoolableFactory<IStringDropDownItem> _joinAccessItemFactory;
        private readonly IPoolableFactory<IStringDropDownItem> _editAccessItemFactory;
        /// <summary>
        /// Tiles keyed by template id; a repeated id replaces the entry, and the replaced tile is
        /// then no longer selected or deselected by SelectTemplate.
        /// </summary>
        private readonly Dictionary<int, ITemplateListItem> _templates = new Dictionary<int, ITemplateListItem>();

        /// <summary>
        /// The room that Save writes into; it stays null until the first Show, so Save does nothing
        /// before then.
        /// </summary>
        private pRoom _room;
        private int _templateId;
        private pMapPrivilege _joinPrivilege;
        private pMapPrivilege _editPrivilege;

        public CreateOwnedRoomPartialView(TestableGameObject obj, ILocalizationService localizationService,
            IPoolableFactory<IStringDropDownItem> joinAccessItemFactory,
            IPoolableFactory<IStringDropDownItem> editAccessItemFactory)
            : base(obj, localizationService)
        {
            _joinAccessItemFactory = joinAccessItemFactory;
            _editAccessItemFactory = editAccessItemFactory;
            _saveButton.Clicked += SaveButtonOnClicked;
            _joinAccessDropDown.Clicked += JoinAccessDropDownOnClicked;
            _editAccessDropDown.Clicked += EditAccessDropDownOnClicked;
            // Only an opening closes the other drop-down; a drop-down closing (open is false)
            // changes nothing.
            _joinAccessDropDown.DropDownStateChanged += open => { if (open) CloseDropDowns(_joinAccessDropDown); };
            _editAccessDropDown.DropDownStateChanged += open => { if (open) CloseDropDowns(_editAccessDropDown); };
        }

        public event Action<pRoom> Saved;

        /// <summary>
        /// With no argument both drop-downs close; given one of them, that one stays open.
        /// </summary>
        public void CloseDropDowns(DropDown<string> activeDropDown = null)
        {
            if (activeDropDown != _joinAccessDropDown)
            {
                _joinAccessDropDown.Close();
            }
            if (activeDropDown != _editAccessDropDown)
            {
                _editAccessDropDown.Close();
            }
        }

        /// <summary>
        /// Tiles go in a row in the order they are given; tapping one selects its template.
        /// </summary>
        public void SetTemplateItem(int id, ITemplateListItem templateListItem)
        {
            // The three-digit text pads the id with zeros, for example id 7 gives "007", while the
            // object name is "Template7".
            templateListItem.Initialize(new UnityTransform(_templatesParent), "Template" + id, id.ToString("000"));
            // The x position uses the count before this tile is stored: the first tile sits at 0,
            // the second at 110 and the third at 220.
            templateListItem.SetLocalPosition(new Vector3(_templates.Count * TemplateSpacing, 0f, 0f));
            // The lambda keeps this tile's id, so a tap selects this template.
            templateListItem.Clicked += () => SelectTemplate(id);
            _templates[id] = templateListItem;
        }

        public void Show(pRoom room, bool edit)
        {
            _room = room;
            // A new room starts with an empty name; the template and privileges come from the room
            // both when creating and when editing.
            _nameInput.value = edit ? room.name : string.Empty;
            // If no tile has this id, every tile is deselected, but _templateId still takes the
            // room's value and is saved unchanged.
            SelectTemplate(room.template_id);
            _joinPrivilege = room.join_privilege;
            _editPrivilege = room.edit_privilege;
            FillAccessDropDown(_joinAccessDropDown, _joinAccessItemFactory, _joinPrivilege);
            FillAccessDropDown(_editAccessDropDown, _editAccessItemFactory, _editPrivilege);
            base.Show();
        }

        public override void Close()
        {
            // Drop-downs are closed first so that none is left open behind the hidden view.
            CloseDropDowns();
            base.Close();
        }

        protected override void UpdateLocalization()
        {
            _saveButton.Label.text = LangResources.OwnedRooms.Save;
        }

        /// <summary>
        /// Anything other than EVERYONE or FRIENDS, OWNER included, is shown with the private
        /// caption.
        /// </summary>
        private static string AccessCaption(pMapPrivilege privilege)
        {
            switch (privilege)
            {
                case pMapPrivilege.EVERYONE:
                    return LangResources.OwnedRooms.All;
                case pMapPrivilege.FRIENDS:
                    return LangResources.OwnedRooms.FriendsAccess;
                default:
                    return LangResources.OwnedRooms.PrivateAccess;
            }
        }

        /// <summary>
        /// One item per privilege, keyed by the privilege's name, with the room's current one
        /// shown.
        /// </summary>
        private static void FillAccessDropDown(DropDown<string> dropDown, IPoolableFactory<IStringDropDownItem> factory,
            pMapPrivilege current)
        {
            // The factory's PutAll comes before the three new items (EVERYONE, FRIENDS, OWNER, in
            // that order) are created, and each drop-down has its own factory.
            factory.PutAll();
            var items = new List<IDropDownItem<string>>();
            foreach (pMapPrivilege privilege in new[] { pMapPrivilege.EVERYONE, pMapPrivilege.FRIENDS, pMapPrivilege.OWNER })
            {
                var item = factory.Create();
                // The key is the enum name, for example "FRIENDS", which the click handlers parse
                // back with Enum.Parse.
                item.Initialize(dropDown.ItemsTransform, privilege.ToString(), AccessCaption(privilege));
                items.Add(item);
            }
            dropDown.Initialize(items, UIPopupList.Position.Below);
            // This only shows the current choice; the working privilege field is already set by
            // Show.
            dropDown.Update(current.ToString(), AccessCaption(current));
        }

        private void SelectTemplate(int id)
        {
            _templateId = id;
            foreach (var template in _templates)
            {
                template.Value.Select(template.Key == id);
            }
        }

        private void JoinAccessDropDownOnClicked(string key)
        {
            // The key is always one of the enum names given in FillAccessDropDown, so the parse
            // gives back that privilege.
            _joinPrivilege = (pMapPrivilege) Enum.Parse(typeof(pMapPrivilege), key);
            _joinAccessDropDown.Update(key, AccessCaption(_joinPrivilege));
        }

        private void EditAccessDropDownOnClicked(string key)
        {
            _editPrivilege = (pMapPrivilege) Enum.Parse(typeof(pMapPrivilege), key);
            _editAccessDropDown.Update(key, AccessCaption(_editPrivilege));
        }

        private void SaveButtonOnClicked()
        {
            if (_room == null)
            {
                return;
            }
            CloseDropDowns();
            // These fields are written into the same pRoom instance that Show received, so anyone
            // holding that reference sees the changes; Saved passes that same object on.
            _room.name = _nameInput.value;
            _room.template_id = _templateId;
            _room.join_privilege = _joinPrivilege;
            _room.edit_privilege = _editPrivilege;
            var handler = Saved;
            if (handler != null) handler(_room);
        }
    }
}
