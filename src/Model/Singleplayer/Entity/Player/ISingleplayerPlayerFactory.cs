/*
 * Creates a singleplayer player for a given game type.
 */
using Planet.Enums;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.Entity.Player
{
    public interface ISingleplayerPlayerFactory : IReleasable
    {
        ISingleplayerPlayer CreatePlayer(GameType type);
    }
}
