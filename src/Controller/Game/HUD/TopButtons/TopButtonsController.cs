/*
 * Shared controller for the HUD top buttons: its properties expose parts of the view, its button,
 * ready and dropdown events relay the view's events to outside subscribers, and it builds a chat
 * dropdown from a fixed table through a pooled item factory. The dropdown always omits the entry
 * matching the current chat status, and picking Show or Hide in it changes that status and
 * rebuilds the list. Subclasses can override OnButtonClick and OnReady to change how button clicks
 * and readiness are reported.
 */
using System;
using System.Collections.Generic;
using static Planet.Enums.LangResources;
using Planet.Enums.View;
using Planet.Tools.Extensions;
using Planet.View.Factory;
using Planet.View.Game.HUD.TopButtons;
using Planet.View.Shared.DropDown.DropDownItem;
using UnityEngine;
using Uniject.Interface;

namespace Planet.Controller.Game.HUD.TopButtons
{
	internal abstract class TopButtonsController : ViewController, ITopButtonsController
	{
		public event Action<TopButtonsButtonType> ButtonClick;
		public event Action<ChatButtonType> DropDownItemClicked;
		public event Action<bool> DropDownStateChanged;
		public event Action Ready;

		#region Props

		public UISprite ChatButtonsBackground
		{
			get { return _view.ChatButtonsBackground; }
		}

		public List<Rect> DeadAreas
		{
			get
			{
				return _view.DeadAreas;
			}
		}

		public Transform HelpButtonsBackground
		{
			get { return _view.HelpButtonsBackground; }
		}

		public Transform MenuButtonsBackground
		{
			get { return _view.MenuButtonsBackground; }
		}

		public Transform StoreButtonsBackground
		{
			get { return _view.StoreButtonsBackground; }
		}

		#endregion


		#region Fields

		/// <summary>
		/// Starts at the enum's default, so the entry of that type is left out of the first
		/// dropdown build.
		/// </summary>
		private ChatButtonType _chatButtonStatus;
		private IPoolableFactory<IChatButtonTypeDropDownItem> _dropDownItemFactory;
		private ITopButtonsView _view;
		/// <summary>
		/// Icon paths are derived from the type name in ChatDropDownItem, so each entry needs only
		/// its type and label.
		/// </summary>
		private readonly List<ChatDropDownItem> _dropDownItems = new List<ChatDropDownItem>
																 {
		                                                            new ChatDropDownItem(ChatButtonType.Friendship, Planet.Enums.LangResources.Friendship.Friends),
		                                                            new ChatDropDownItem(ChatButtonType.Show, Common.ShowChat),
		                                                            new ChatDropDownItem(ChatButtonType.Hide, Common.HideChat),
		                                                            new ChatDropDownItem(ChatButtonType.Clear, Common.ClearChat),
		                                                            new ChatDropDownItem(ChatButtonType.Filter, Common.FilterChat)
		                                                         };

		#endregion


		#region Constructors

		protected TopButtonsController(ITopButtonsView view, IPoolableFactory<IChatButtonTypeDropDownItem> dropDownItemFactory) : base(view)
		{
			_view = view;
			_dropDownItemFactory = dropDownItemFactory;
			_view.ButtonClick += ViewOnButtonClick;
			_view.Ready += ViewOnReady;

			InitializeDropDown();
			
			_view.DropDownItemClicked += ViewOnDropDownItemClicked;
			_view.DropDownStateChange += ViewOnDropDownStateChange;
		}

		#endregion


		#region Methods

		/// <summary>
		/// After Release the view and factory fields are null, so any later call that reaches _view
		/// or InitializeDropDown throws; both objects are returned in the releasables list for the
		/// caller to release.
		/// </summary>
		public override IList<IReleasable> Release()
		{
			DropDownStateChanged = null;
			ButtonClick = null;
			DropDownItemClicked = null;
			Ready = null;
			IList<IReleasable> releasables = base.Release();
			releasables.Add(_dropDownItemFactory);
			releasables.Add(_view);

			_dropDownItemFactory = null;
			_view = null;

			return releasables;
		}

		public void SetFriendshipNotification(bool state)
		{
			_view.ShowFriendshipNotification(state);
		}

		public void SetOffset(int offset)
		{
			// Only positive offsets are adjusted, e.g. 3 becomes 4; zero and negative values pass
			// through unchanged.
			if (offset > 0)
			{
				offset++; // plus one more because icon x scale is 2
			}
			_view.SetOffset(offset);
		}

		public void SetParentalControl(bool enable)
		{
			_view.SetParentalControl(enable);
		}
		public void SetChatFilteredFlag(bool isChatFiltered)
		{
			_view.SetChatFilteredFlag(isChatFiltered);
		}

		public void SetScale(float scale)
		{
			_view.SetLocalScale(scale);
		}

		public void SetToggleChatButtonIconZRotation(float z)
		{
			_view.SetToggleChatButtonIconZRotation(z);
		}

		/// <summary>
		/// Repeating the current status is ignored, so re-selecting it does not rebuild the list.
		/// </summary>
		public void UpdateChatDropDown(ChatButtonType chatButtonType)
		{
			if (_chatButtonStatus == chatButtonType)
			{
				return;
			}

			_chatButtonStatus = chatButtonType;
			InitializeDropDown();
		}
		

		public void UpdateHudColors(Color color)
		{
			_view.UpdateHudColors(color);
		}

		public void HideDropDown()
		{
			_view.HideDropDown();
		}
		#endregion


		#region Event handlers

		private void ViewOnButtonClick(TopButtonsButtonType buttonType)
		{
			OnButtonClick(buttonType);
		}

		private void ViewOnDropDownItemClicked(ChatButtonType buttonType)
		{
			// Outside subscribers hear the click before the dropdown is rebuilt or the
			// notification cleared.
			if (DropDownItemClicked != null)
			{
				DropDownItemClicked(buttonType);
			}

			// Show and Hide become the new status, which removes that entry and restores the
			// other, e.g. after Hide the list is Friendship, Show, Clear, Filter; Friendship only
			// clears its notification, and Clear and Filter are just forwarded.
			switch (buttonType)
			{
				case ChatButtonType.Show:
					UpdateChatDropDown(ChatButtonType.Show);
					break;
				case ChatButtonType.Hide:
					UpdateChatDropDown(ChatButtonType.Hide);
					break;
				case ChatButtonType.Friendship:
					_view.ShowFriendshipNotification(false);
					break;
			}
		}

		protected void ViewOnDropDownStateChange(bool state)
		{
			if (DropDownStateChanged != null)
			{
				DropDownStateChanged(state);
			}
		}

		private void ViewOnReady()
		{
			OnReady();
		}

		#endregion


		#region Utils

		private void InitializeDropDown()
		{
			List<IDropDownItem<ChatButtonType>> dropDownItems = new List<IDropDownItem<ChatButtonType>>(_dropDownItems.Count);

			_dropDownItemFactory.PutAll();

			for (int i = 0; i < _dropDownItems.Count; i++)
			{
				ChatDropDownItem dropDownItem = _dropDownItems[i];
				// At most one entry is skipped, since each type appears once in the table.
				if (_chatButtonStatus == dropDownItem.Type)
				{
					continue;
				}
				IChatButtonTypeDropDownItem chatDropDownItem = _dropDownItemFactory.Create();
				chatDropDownItem.Initialize(_view.DropDownTransform, dropDownItem.Type, dropDownItem.LabelText, dropDownItem.IconName);
				dropDownItems.Add(chatDropDownItem);
			}
			_view.SetDropDownListItems(dropDownItems);
		}

		/// <summary>
		/// Virtual so subclasses can change how view button clicks are reported; the base only
		/// raises ButtonClick.
		/// </summary>
		protected virtual void OnButtonClick(TopButtonsButtonType buttonType)
		{
			if (ButtonClick != null)
			{
				ButtonClick(buttonType);
			}
		}

		protected virtual void OnReady()
		{
			if (Ready != null)
			{
				Ready();
			}
		}

		#endregion


		#region Nested classes

		private struct ChatDropDownItem
		{
			public readonly string IconName;
			public readonly string LabelText;
			public readonly ChatButtonType Type;

			public ChatDropDownItem(ChatButtonType type, string labelText)
			{
				LabelText = labelText;
				// The icon path is the enum name after "Chat/", e.g. Chat/Hide for
				// ChatButtonType.Hide.
				IconName = string.Format("Chat/{0}", type);
				Type = type;
			}
		}

		#endregion
	}
}
