/*
 * Holds the three input texts and an error state for a multiple-input window, all read-only and
 * set together by Initialize.
 */
namespace Planet.Model.View.Windows
{
    using Planet.Controller.MultipleInputWindow;

    public interface IMultipleInputWindowViewModel
    {
        string FirstInputText { get; }

        string SecondInputText { get; }

        string ThirdInputText { get; }

        MultipleInputWindowController.Errors Errors { get; }

        /// <summary>
        /// The third text defaults to null and the error state to Errors.Ok, so a two-field window
        /// can pass just two strings.
        /// </summary>
        void Initialize(string inputText, string secondInputText, string thirdInputText = null, MultipleInputWindowController.Errors errors = MultipleInputWindowController.Errors.Ok);
    }
}
