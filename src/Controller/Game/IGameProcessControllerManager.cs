/*
 * Declares the manager of the current game process controller, which HasGameProcessController
 * reports. It starts multiplayer games from a configuration mode and room, or singleplayer games
 * from a game type. It rejoins with RejoinMap's data plus a game type, quits or releases the game,
 * and re-exposes GameQuit, GoToCreative and TutorialFinished.
 */
using System;
using Planet.Enums;
using Planet.Model.View.GameConfiguration;
using protocol;
using System.Collections.Generic;

namespace Planet.Controller.Game
{

    public interface IGameProcessControllerManager
    {
        event Action<GameType> GameQuit;
        event Action GoToCreative;

        bool HasGameProcessController { get; }

        void QuitGame();

        void RejoinGame(GameType gameType, pPlayer player, List<pChunkPosition> pChunkPositions, long tick, pRoom room);
        void ReleaseGame();

        void StartMultiplayerGame(GameConfigurationMode gameType, pRoom room, long friendId = long.MinValue);

        void StartSingleplayerGame(GameType gameType);
        
        event Action TutorialFinished;
    }
}
