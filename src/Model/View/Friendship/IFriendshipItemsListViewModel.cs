/*
 * List-window model for users on the friendship screen. Initialize loads users keyed by id
 * together with a filter, and Update applies a single pUserInfo. The filter, search text and
 * selected user stay writable afterwards.
 */
namespace Planet.Model.View.Friendship
{
    using System.Collections.Generic;
    using Planet.Enums;
    using Planet.Model.View.Game.Windows.ListWindows;
    using protocol;

    public interface IFriendshipItemsListViewModel : IListWindowViewModel
    {
        FriendshipFilter Filter { get; set; }

        string SearchText { get; set; }

        UserInfo SelectedUser { get; set; }

        void Initialize(IDictionary<long, UserInfo> dictionary, FriendshipFilter filter);

        void Update(pUserInfo info);
    }
}
