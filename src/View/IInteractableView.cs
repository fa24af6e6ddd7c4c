/*
 * A view that also raises EscapePressed; IAccountView and IOffsettableView build on it.
 */
using Uniject;
using Uniject.Interface;
using System;

namespace Planet.View
{
    public interface IInteractableView : IView, ITestableComponent, IReleasable
    {
        event Action EscapePressed;
    }
}
