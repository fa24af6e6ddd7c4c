using Planet.Enums.View;

namespace Planet.Tools
{
    /// <summary>
    /// Problem reports and feedback for the developers. No report service is reachable, so a
    /// report is written to the game's log and goes no further.
    /// </summary>
    public static class ProblemReportSender
    {
        /// <summary>
        /// A report the game makes by itself when something went wrong.
        /// </summary>
        public static void SendReportAProblem(string message)
        {
            Write(ProblemReportType.Auto, null, message);
        }

        /// <summary>
        /// A report the player wrote, with the address to answer to.
        /// </summary>
        public static void SendReportAProblem(string email, string message, ProblemReportType type)
        {
            Write(type, email, message);
        }

        /// <summary>
        /// The player's reasons for a low rating. Returns whether the feedback was delivered,
        /// which it never is.
        /// </summary>
        public static bool SendBadReview(string email, string feedback, int rating)
        {
            Write(ProblemReportType.Feedback, email, string.Format("rating {0}: {1}", rating, feedback));
            return false;
        }

        private static void Write(ProblemReportType type, string email, string message)
        {
            SLogger.LogToReport(SLogger.LogComponents.Errors,
                string.Format("Problem report ({0}{1}), not sent: {2}", type,
                    string.IsNullOrEmpty(email) ? string.Empty : ", from " + email, message));
        }
    }
}
