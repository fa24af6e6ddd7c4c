namespace Planet.Model.Singleplayer.Entity.Player
{
    /// <summary>
    /// The player of a creative single-player game, who takes no damage.
    /// </summary>
    public interface ICreativeSingleplayerPlayer : ISingleplayerPlayer
    {
    }
}
