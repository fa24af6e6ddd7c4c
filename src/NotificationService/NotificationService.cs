using Planet.Tools;

namespace Planet.NotificationService
{
    /// <summary>
    /// Local notifications: reminders the device shows after a delay, even with the game closed.
    /// Reminders are written to the game's log and not shown.
    /// </summary>
    public static class NotificationService
    {
        /// <summary>
        /// Schedules the message under the id, replacing a reminder of the same id.
        /// </summary>
        public static void SendNotification(int id, long delayMilliseconds, string message, bool sound, bool vibrate,
            bool lights)
        {
            SLogger.Log(SLogger.LogComponents.Options,
                () => string.Format("Notification {0} in {1} ms (not shown): {2}", id, delayMilliseconds, message));
        }

        public static void CancelNotification(int id)
        {
            SLogger.Log(SLogger.LogComponents.Options, () => string.Format("Notification {0} cancelled", id));
        }

        /// <summary>
        /// Clears the count of unread reminders on the game's icon; with none shown, nothing to clear.
        /// </summary>
        public static void ClearIconBadgeNumber()
        {
        }
    }
}
