using Planet.View;
using Uniject.Interface;

namespace Planet.Controller
{
    /// <summary>
    /// Shows and closes one view.
    /// </summary>
    public interface IViewController : IReleasable
    {
        bool IsShown { get; }

        IView View { get; }

        void Close(bool forcibly = false);

        void ShowView();
    }
}
