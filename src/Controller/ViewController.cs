/*
 * Base for controllers that wrap one view, forwarding show, close and shown state to it.
 */
using System.Collections.Generic;
using Planet.View;
using Uniject.Interface;

namespace Planet.Controller
{
    public abstract class ViewController : IViewController, IReleasable
    {
        protected ViewController(IView view)
        {
            View = view;
        }

        public bool IsShown => View.IsShown;

        public IView View { get; private set; }

        public virtual IList<IReleasable> Release()
        {
            return new List<IReleasable>();
        }

        /// <summary>
        /// Closes the view only if it is shown; forcibly is ignored here and left to overrides.
        /// </summary>
        public virtual void Close(bool forcibly = false)
        {
            if (View.IsShown)
                View.Close();
        }

        public virtual void ShowView()
        {
            View.Show();
        }
    }
}
