namespace Planet.Service.Singleplayer.AITask
{
    /// <summary>
    /// How often the single-player world updates its entities.
    /// </summary>
    public static class TickRate
    {
        /// <summary>
        /// Updates per second; a tick is a twentieth of a second.
        /// </summary>
        public const int PerSecond = 20;
    }
}
