/*
 * Holds the current singleplayer player as a settable reference.
 */
using Uniject.Interface;

namespace Planet.Model.Singleplayer.Entity.Player
{
    public interface ISingleplayerPlayerHolder : IReleasable
    {
         ISingleplayerPlayer Player { get; set; }

    }
}
