/*
 * A releasable service, initialized with a survival player, that returns a corrected spawn
 * position as a Vector3.
 */
using Planet.Model.Singleplayer.Entity.Player;
using UnityEngine;
using Uniject.Interface;

namespace Planet.Service.Singleplayer
{
    public interface IBedService : IReleasable
    {
        void Initialize(ISurvivalSingleplayerPlayer singleplayerPlayer);

        Vector3 GetCorrectedSpawnPosition();
    }
}
