/*
 * An interactable view that reports button clicks by AccountButtonType and displays a bonus coin
 * amount given as a long.
 */
using Planet.Enums.View;
using Planet.View.Game.Shared;
using System;
using Uniject;
using Uniject.Interface;

namespace Planet.View.AccountView
{
    public interface IAccountView : IInteractableView, IView, ITestableComponent, IReleasable
    {
        event Action<AccountButtonType> ButtonClicked;

        void SetBonusCoinsAmount(long amount);
    }
}
