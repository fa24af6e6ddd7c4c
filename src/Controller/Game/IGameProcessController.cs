/*
 * Declares a single game session controller. JoinMap enters a room with a mode id and a friend id
 * that defaults to long.MinValue, and RejoinMap restores a player with chunk positions and a tick.
 * GameQuit and GoToCreative report how the session ends, and the tutorial variant adds
 * TutorialFinished.
 */
using System;
using Uniject.Interface;
using Planet.Enums;
using Planet.Model.View.GameConfiguration;
using protocol;
using System.Collections.Generic;

namespace Planet.Controller.Game
{
    public interface IGameProcessController : IReleasable
    {
        void JoinMap(pRoom room, int modeId, long friendId = long.MinValue);

        event Action<GameType> GameQuit;
        event Action GoToCreative;

        void QuitGame();

        void RejoinMap(pPlayer playerInfo, List<pChunkPosition> pChunkPositions, long tick, pRoom room);
    }

    public interface ITutorialGameProcessController : IGameProcessController
    {
        event Action TutorialFinished;
    }
}
