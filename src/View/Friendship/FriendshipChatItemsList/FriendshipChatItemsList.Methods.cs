/*
 * Drives the friendship chat list. Initialize picks the empty-state message and the instruction
 * buttons from the selected friend's status. CreateItem sums the row heights and flips the scroll
 * pivot from top to bottom once the content overflows the background. Rows are placed on one side
 * or the other by their boolean sender value. Instruction buttons appear only when given text, and
 * their clicks surface as InstructionButtonClicked.
 */
namespace Planet.View.Friendship.FriendshipChatItemsList
{
	using Enums;
	using FriendshipChatItem;
	using Game.Shared.ListItem;
	using Game.Windows.ListWindows.ItemsList;
	using Model.View.Friendship;
	using System;
	using System.Linq;
    using Tools;
	using Tools.Extensions;
	using Tools.NGUIExtensions;
    using UnityEngine;

    partial class FriendshipChatItemsList
	{
		#region IFriendshipChatItemsList

		public void AddLastChatMessage()
		{
			// When _remainder is zero and _skipCount exceeds 2, it only scrolls to the bottom.
			// Otherwise the model is reset and its last item is appended at the bottom before the
			// position is reset.
			if (_remainder == 0 && _skipCount - 2 > 0)
			{
				ScrollToBottom();
			}
			else
			{
				 Model.Reset();
				 AddBottomItems(Model.Items.Last());
				ResetPosition();
			}
			CalculateParameters();
	        _label.text = string.Empty;
        }

        public void DisableInstructions()
		{
			SetInstructionsText(null);
		}

		public void Initialize(IFriendshipChatListViewModel viewModel, bool resetPosition = true, bool chatEnabled = false)
		{
			_totalHeight = 0;
			ScrollView.contentPivot = UIWidget.Pivot.Top;
			if (viewModel.Items.Count == 0)
			{
				// A null status means no friend is selected; any status other than Approved,
				// Pending or None throws.
				if (viewModel.SelectedUserStatus != null)
					switch (viewModel.SelectedUserStatus.Value)
					{
						case FriendshipStatus.Approved:
						{
								_label.text = (chatEnabled ? LangResources.Friendship.ChatIsEmpty : LangResources.Friendship.ChatDisabled);
								SetInstructionsText(null);
						}
						break;
                        case FriendshipStatus.Pending:
                            {
                                SetInstructionsText(LangResources.Friendship.ApproveInfo, LangResources.Friendship.DenyInfo);
								_label.text = string.Empty;
                            }
                            break;
                        case FriendshipStatus.None:
                            {
                                SetInstructionsText(LangResources.Friendship.RequestInfo);
                                _label.text = string.Empty;
                            }
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
				else
				{
                    _label.text = (chatEnabled ? LangResources.Friendship.SelectFriend : LangResources.Friendship.SelectFriendParentalControl);
                    SetInstructionsText(null);
                }
			}
			else
			{
				_label.text = string.Empty;
				SetInstructionsText(null);
            }

			base.Initialize(viewModel, resetPosition);
		}

		public override void ResetModel()
		{
			_totalHeight = 0;
			base.ResetModel();
		}
        #endregion

		#region Private methods

		private void OnInstructionButtonClicked(bool isMarkButton)
		{
			Action<bool> handler = InstructionButtonClicked;
			if (handler != null) handler(isMarkButton);
		}

		private void SetInstructionsText(string markText, string crossText = null)
		{
			// A button is shown only for non-empty text, so passing null hides it.
			_markButton.Enabled = !string.IsNullOrEmpty(markText);
			_markButton.Label.text = markText;
			_crossButton.Enabled = !string.IsNullOrEmpty(crossText);
			_crossButton.Label.text = crossText;
		}

		#endregion

		#region ABaseItemsList

		protected override IFriendshipChatItem CreateItem(Couple<string, object> item, bool putToTop)
		{
			var newItem = base.CreateItem(item, putToTop);
	        _totalHeight += newItem.Height + newItem.Offset;
            // The pivot flips once, the first time the sum reaches the background height. For
            // example, with a 500 background and 120-high rows it flips on the fifth row (600).
            // Initialize sets it back to Top.
            if (ScrollView.contentPivot == UIWidget.Pivot.Top && _totalHeight >= Background.height)
            {
                ScrollView.contentPivot = UIWidget.Pivot.Bottom;
            }
            return newItem;
		}

		protected override void SetItemLocalPosition(IFriendshipChatItem listItem)
		{
			// Example: ItemsWidth 400, row width 300 and scrollbar 20 give 50 for a true value and
			// -(50 + 10) = -60 for false, so the two senders sit on opposite sides.
			var listItemPos = (ItemsWidth - listItem.Width) * 0.5f;
			var sender = listItem.GetValue<bool>();
			if(sender == false) listItemPos = -(listItemPos + ScrollbarWidth * 0.5f);
			listItem.SetLocalPosition(listItemPos);
		}

		#endregion
	}
}
