namespace Planet.Service.Notification
{
    using Planet.Tools;

    /// <summary>
    /// Push messages from the game's servers: it holds no device token to report, and no message
    /// ever opened the game.
    /// </summary>
    public class FirebaseNotificationService : IFirebaseNotificationService
    {
        /// <summary>
        /// The player whose message opened the game; long.MinValue when none did.
        /// </summary>
        public long GetSenderId()
        {
            return long.MinValue;
        }

        public void Initialize()
        {
            SLogger.Log(SLogger.LogComponents.Network, () => "Push messages: no messaging service");
        }

        public void SendFcmToken()
        {
            SLogger.Log(SLogger.LogComponents.Network, () => "Push messages: no device token to send");
        }
    }
}
