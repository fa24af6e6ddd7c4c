/*
 * Input window extended to three UIInputAdvanced fields and a neutral UIButtonAdv. It is laid out
 * through the nested MultipleInputWindowView.Configuration, filled from an
 * IMultipleInputWindowViewModel, and has its own Clear call.
 */
using Planet.Model.View.Windows;
using Planet.Tools.NGUIExtensions;
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.Shared.Windows.InputWindow;
using Planet.View.Shared.Windows.MessageWindow;
using Uniject.Interface;

namespace Planet.View.Shared.Windows.MultipleInputWindow
{
    public interface IMultipleInputWindowView : IInputWindowView
    {
        UIInputAdvanced FirstInput { get; }
        UIButtonAdv NeutralButton { get; }
        UIInputAdvanced SecondInput { get; }
        UIInputAdvanced ThirdInput { get; }

        void Clear();
        void SetConfiguration(MultipleInputWindowView.Configuration configuration);
        void SetModel(IMultipleInputWindowViewModel model);
    }
}
