/*
 * Declares a friendship view shown for a player id, which defaults to long.MinValue, and reporting
 * the chosen action and user through Closed.
 */
using System;
using Planet.Enums;
using Planet.Model.View.Friendship;
using Uniject.Interface;

namespace Planet.Controller.Friendship
{
    public interface IFriendshipController : IInteractableViewController, IReleasable
    {
        void Show(long playerId = long.MinValue, bool inGame = false);
        event Action<FriendshipAction, UserInfo> Closed;
    }
}
