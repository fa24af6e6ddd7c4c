using System;
using System.Threading;
using Planet.Enums;
using Planet.Enums.View;
using UnityEngine;

namespace Planet.Tools
{
    /// <summary>
    /// Problem reports and feedback for the developers, sent through the engine's WWW to the
    /// problem report server, the type, e-mail and message in the query. A report the server does
    /// not take is written to the game's log with the request's error.
    /// </summary>
    public static class ProblemReportSender
    {
        private const int TimeoutMilliseconds = 10 * 1000;

        /// <summary>
        /// A report the game makes by itself when something went wrong.
        /// </summary>
        public static void SendReportAProblem(string message)
        {
            Send(ProblemReportType.Auto, null, message);
        }

        /// <summary>
        /// A report the player wrote, with the address to answer to.
        /// </summary>
        public static void SendReportAProblem(string email, string message, ProblemReportType type)
        {
            Send(type, email, message);
        }

        /// <summary>
        /// The player's reasons for a low rating. Waits for the server's answer, ten seconds at
        /// most, and returns whether the feedback was delivered.
        /// </summary>
        public static bool SendBadReview(string email, string feedback, int rating)
        {
            WWW www = Send(ProblemReportType.Feedback, email, string.Format("rating {0}: {1}", rating, feedback));
            DateTime deadline = DateTime.UtcNow.AddMilliseconds(TimeoutMilliseconds);
            while (www.keepWaiting && DateTime.UtcNow < deadline)
            {
                Thread.Sleep(10);
            }
            return !www.keepWaiting && www.error == null;
        }

        private static WWW Send(ProblemReportType type, string email, string message)
        {
            var www = new WWW(string.Format("{0}?type={1}&email={2}&message={3}", Constants.ProblemReportServerUrl,
                type, WWW.EscapeURL(email ?? string.Empty), WWW.EscapeURL(message ?? string.Empty)));
            new Thread(() =>
            {
                while (www.keepWaiting)
                {
                    Thread.Sleep(10);
                }
                if (www.error != null)
                {
                    SLogger.LogError(SLogger.LogComponents.Errors,
                        string.Format("Problem report ({0}) not sent: {1}", type, www.error));
                }
            }) {IsBackground = true, Name = "ProblemReportSender"}.Start();
            return www;
        }
    }
}
