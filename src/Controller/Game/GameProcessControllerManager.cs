/*
 * Holds the current game-process controller, starts single-player and multiplayer games through
 * it, and relays its quit, go-to-creative and tutorial-finished events to this manager's
 * subscribers. Each start method checks the game type, and the multiplayer one also checks the
 * room id; bad input does not throw but is logged and raises GameQuit. StartGame records the game
 * type in options and then defers the rest to the delayed-start launcher. That deferred action
 * creates a controller from the factory, clears both view stacks and joins the map. RejoinGame
 * instead creates a controller at once and rejoins. ReleaseGame hands the controller back to the
 * factory and clears the reference.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Enums.View.GameConfiguration;
using Planet.Model.View.GameConfiguration;
using Planet.Service.Options;
using Planet.Tools;
using Planet.View;
using protocol;
using Uniject;
using Planet.Tools.Extensions;

namespace Planet.Controller.Game
{
    public class GameProcessControllerManager : IGameProcessControllerManager
    {
        private readonly IDelayedStartLauncher _delayedStartLauncher;
        private readonly IGenericFactory<IGameProcessController> _gameProcessControllerFactory;
        private readonly IModalViewStack _modalViewStack;
        private readonly IOptionsService _optionsService;
        private readonly IViewStack _viewStack;
        /// <summary>
        /// Null until CreateGameProcessController runs and again after ReleaseGame;
        /// HasGameProcessController and QuitGame rely on this null check.
        /// </summary>
        private IGameProcessController _gameProcessController;

        public GameProcessControllerManager(
            IGenericFactory<IGameProcessController> gameProcessControllerFactory,
            IOptionsService optionsService,
            IDelayedStartLauncher delayedStartLauncher, IViewStack viewStack, IModalViewStack modalViewStack)
        {
            _gameProcessControllerFactory = gameProcessControllerFactory;
            _optionsService = optionsService;
            _delayedStartLauncher = delayedStartLauncher;
            _viewStack = viewStack;
            _modalViewStack = modalViewStack;
        }

        public event Action<GameType> GameQuit;
        public event Action GoToCreative;
        public event Action TutorialFinished;

        public bool HasGameProcessController
        {
            get { return _gameProcessController != null; }
        }

        public void QuitGame()
        {
            if (HasGameProcessController)
            {
                _gameProcessController.QuitGame();
            }
        }

        public void RejoinGame(GameType gameType, pPlayer player, List<pChunkPosition> pChunkPositions, long tick, pRoom room)
        {
            // Unlike StartGame, this runs immediately, without the delayed-start launcher, and
            // does not record the game type or clear the view stacks.
            CreateGameProcessController(gameType);
            _gameProcessController.RejoinMap(player, pChunkPositions, tick, room);
        }

        public void ReleaseGame()
        {
            if (!HasGameProcessController)
            {
                return;
            }

            // The controller goes back to the factory before the reference is dropped; GC.Collect
            // then forces a full collection so the finished game's objects are reclaimed now.
            _gameProcessControllerFactory.Release(_gameProcessController);
            _gameProcessController = null;

            GC.Collect();
        }

        public void StartMultiplayerGame(GameConfigurationMode gameMode, pRoom room, long friendId = long.MinValue)
        {
            // The game type comes from the room's game mode, not from the gameMode argument, whose
            // Id is used only as the mode id for JoinMap.
            GameType gameType = room.game_mode.ToGameType();

            SLogger.LogToReport(SLogger.LogComponents.Messages,
                string.Format("gameType: {0}; room.Id: {1}; friendId: {2}", gameType, room.id, friendId));
            if (gameType.IsSinglePlayer())
            {
                SLogger.LogError(string.Format("Given GameType: {0} isn't Multiplayer", gameType));
                OnGameQuit(gameType);
            }
            else
            {
                // A room id of 0 or int.MinValue is rejected: it is logged, sent as a problem
                // report and GameQuit is raised, and no controller is created.
                if (room.id == 0 || room.id == int.MinValue)
                {
                    string problemString = string.Format("room.id: {0} for GameType: {1} with friendId: {2}", room.id,
                        gameType, friendId);
                    SLogger.LogError(problemString);
                    ProblemReportSender.SendReportAProblem(problemString);

                    OnGameQuit(gameType);
                    return;
                }

                StartGame(gameType, room, gameMode.Id, friendId);
            }
        }

        public void StartSingleplayerGame(GameType gameType)
        {
            if (gameType.IsSinglePlayer())
            {
                // Single-player gets a default room, with int.MinValue as mode id and
                // long.MinValue as friend id; StartGame's message treats long.MinValue as "no
                // friend".
                StartGame(gameType, new pRoom().Default(), int.MinValue, long.MinValue);
            }
            else
            {
                SLogger.LogError(string.Format("Given GameType: {0} isn't SinglePlayer", gameType));
                OnGameQuit(gameType);
            }
        }

        private void GameProcessControllerOnGameQuit(GameType gameType)
        {
            OnGameQuit(gameType);
        }

        private void GameProcessControllerOnGoToCreative()
        {
            OnGoToCreative();
        }

        private void TutorialGameProcessControllerOnTutorialFinished()
        {
            OnTutorialFinished();
        }

        private void CreateGameProcessController(GameType gameType)
        {
            // The factory is keyed by the game type's name, so each GameType value selects its
            // controller implementation by string.
            _gameProcessController = _gameProcessControllerFactory.Create(gameType.ToString());
            _gameProcessController.GameQuit += GameProcessControllerOnGameQuit;
            // GoToCreative is forwarded only for MultipayerSwords when the configuration has the
            // Rentable or Renewable type; for any other game this manager's GoToCreative never
            // fires.
            if (gameType == GameType.MultipayerSwords &&
                (GameConfiguration.HasType(GameConfigurationType.Rentable) ||
                 GameConfiguration.HasType(GameConfigurationType.Renewable)))
            {
                _gameProcessController.GoToCreative += GameProcessControllerOnGoToCreative;
            }

            // The cast requires the factory to return an ITutorialGameProcessController for
            // Tutorial; any other type would throw InvalidCastException here.
            if (gameType == GameType.Tutorial)
            {
                ((ITutorialGameProcessController) _gameProcessController).TutorialFinished +=
                    TutorialGameProcessControllerOnTutorialFinished;
            }
        }

        private void OnGameQuit(GameType gameType)
        {
            // Copying the delegate to a local keeps a subscriber removed between the null check
            // and the call from causing a NullReferenceException.
            Action<GameType> handler = GameQuit;
            if (handler != null) handler(gameType);
        }

        private void OnGoToCreative()
        {
            Action handler = GoToCreative;
            if (handler != null) handler();
        }

        private void OnTutorialFinished()
        {
            Action handler = TutorialFinished;
            if (handler != null) handler();
        }

        private void StartGame(GameType gameType, pRoom room, int modeId, long friendId)
        {
            // Options are updated before the delayed action runs, so they already name the new
            // game type while the start is pending.
            _optionsService.SetLastGameType(gameType);
            _optionsService.SetLastConnectionGameType(gameType);

            _delayedStartLauncher.PerformAction(() =>
            {
                // For example, a multiplayer type with friendId 42 yields "Start game mode: <type>
                // [friendId: 42]", then a line break and a dump of the current stack trace.
                string message = string.Format("Start game mode: {0}{1}\r\n{2}",
                    gameType,
                    friendId == long.MinValue ? string.Empty : " [friendId: " + friendId + "]",
                    new System.Diagnostics.StackTrace().Dump(1000));

                SLogger.LogToReport(SLogger.LogComponents.Messages, message);
                SLogger.Log(() => message);

                AnalyticsWrapper.LogEventWithParameters("Game started", "Type",
                    _optionsService.Options.LastGlobalGameType);
                CreateGameProcessController(gameType);

                // Both view stacks are cleared after the controller exists and before JoinMap, so
                // no menu views remain once the map is joined.
                _viewStack.Clear();
                _modalViewStack.Clear();

                _gameProcessController.JoinMap(room, modeId, friendId);
            });
        }
    }
}
