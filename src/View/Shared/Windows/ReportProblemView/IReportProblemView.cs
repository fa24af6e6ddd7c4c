/*
 * Input window with an email field. It has two SetParameters overloads: a short one for just the
 * email label and initial email, and a full one that also sets the title, message and buttons. Its
 * Closed passes the button type and two strings, hiding the inherited Closed.
 */
using System;
using Planet.Enums.View;
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.Shared.Windows.InputWindow;
using Planet.View.Shared.Windows.MessageWindow;

namespace Planet.View.Shared.Windows.ReportProblemView
{
    public interface IReportProblemView : IInputWindowView
    {
        event Action<WindowButtonType, string, string> Closed;

        void SetParameters(string emailLabelString, string initialEmail);
		void SetParameters(string windowName, string message, string emailLabel, string initialEmail, string positiveButton, string negativeButton);
    }
}
