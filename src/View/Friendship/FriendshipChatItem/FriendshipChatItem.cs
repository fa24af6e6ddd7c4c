/*
 * Declares the chat row view, whose constructor receives the chat item prefab and the Arial and
 * Molot fonts through resource attributes and hands them to ListItem.
 */
namespace Planet.View.Friendship.FriendshipChatItem
{
    using Enums.View;
    using Model.View.Friendship;
    using Game.Shared.ListItem;
    using Uniject;
    using Uniject.Impl;
    using UnityEngine;

    internal partial class FriendshipChatItem : ListItem, IFriendshipChatItem
    {
        #region C-tor

        public FriendshipChatItem([Resource("Prefabs/View/Friendship/FriendshipChatItem")] TestableGameObject obj, 
            [Resource("Fonts/TTF/Arial")]Font unityFont,
            [Resource("Fonts/MolotFont")]UIFont nguiFont) : base(obj, unityFont, nguiFont)
        {
        }

        #endregion
    }
}
