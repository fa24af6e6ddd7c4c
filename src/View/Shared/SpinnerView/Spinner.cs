using Uniject;
using Uniject.Impl;

namespace Planet.View.Shared.SpinnerView
{
    /// <summary>
    /// Turning wait sign; it shows and turns only between Start and Stop.
    /// </summary>
    public class Spinner : TestableComponent, ISpinner
    {
        [Specify]
        private TweenRotation _rotation;

        public Spinner(TestableGameObject obj) : base(obj)
        {
        }

        public void Start()
        {
            Enabled = true;
            _rotation.ResetToBeginning();
            _rotation.enabled = true;
        }

        public void Stop()
        {
            _rotation.enabled = false;
            Enabled = false;
        }
    }
}
