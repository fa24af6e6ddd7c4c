/*
 * Stores up to three input strings and an error state for a multiple-input window. Outside code
 * can only read them, and they change only through Initialize.
 */
using Planet.Controller.MultipleInputWindow;

namespace Planet.Model.View.Windows
{
    internal class MultipleInputWindowViewModel : IMultipleInputWindowViewModel
    {
        public MultipleInputWindowViewModel()
        {

        }

        public MultipleInputWindowController.Errors Errors { get; private set; }
        public string FirstInputText { get; private set; }
        public string SecondInputText { get; private set; }
        public string ThirdInputText { get; private set; }

        /// <summary>
        /// The third text defaults to null and errors default to Ok, so callers with two fields can
        /// omit them. Every call overwrites all four values.
        /// </summary>
        public void Initialize(string inputText, string secondInputText, string thirdInputText = null, MultipleInputWindowController.Errors errors = MultipleInputWindowController.Errors.Ok)
        {
            FirstInputText = inputText;
            SecondInputText = secondInputText;
            ThirdInputText = thirdInputText;
            Errors = errors;
        }
    }
}
