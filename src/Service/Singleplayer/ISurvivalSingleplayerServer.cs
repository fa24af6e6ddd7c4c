namespace Planet.Service.Singleplayer
{
    /// <summary>
    /// The single-player server of a survival game.
    /// </summary>
    public interface ISurvivalSingleplayerServer : ISingleplayerServer
    {
    }
}
