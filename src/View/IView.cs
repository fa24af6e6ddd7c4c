/*
 * Base view contract: show, optionally with a z index, close, an IsShown flag, and events for
 * destruction and state changes.
 */
using Planet.Ads;
using System;
using Uniject;
using Uniject.Interface;

namespace Planet.View
{
    public interface IView : ITestableComponent, IReleasable
    {
        event Action Destroyed;

        event Action<bool> StateChanged;

        bool IsShown { get; }

        void Close();

        void Show();

        void Show(int zIndex);
    }
}
