namespace Planet.Service.Singleplayer
{
    /// <summary>
    /// The single-player server of a creative game.
    /// </summary>
    public interface ICreativeSingleplayerServer : ISingleplayerServer
    {
    }
}
