/*
 * Declares an offsettable spinner view set with a title, wait seconds and optional cancel text,
 * plus a testable spinner with Start and Stop.
 */
using Uniject;

namespace Planet.View.Shared.SpinnerView
{
    public interface ISpinnerView : IOffsettableView
    {
        void SetParameters(string title, long waitSeconds, string cancelButtonText = null);
    }

    public interface ISpinner : ITestableComponent
    {
        void Start();

        void Stop();
    }
}
