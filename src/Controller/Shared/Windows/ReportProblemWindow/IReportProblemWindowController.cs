/*
 * Input window for problem reports. Both Show methods accept an optional initial email, which is
 * null when omitted.
 */
using Planet.Controller.Shared.Windows.InputWindow;
using Planet.Enums.View;


namespace Planet.Controller.Shared.Windows.ReportProblemWindow {
    public interface IReportProblemWindowController : IInputWindowController {
        void ShowProblemReport(string initialEmail = null);
        void ShowUpdateProblem(string initialEmail = null);
    }
}
