/*
 * Declares how touch input becomes block actions. Removing, building and rent-status queries take
 * a finger position and return a ProcessBlockResult. Digging, bow charging and firing, throwing,
 * eating, hook casting and highlighting are started or stopped by separate calls. Outcomes return
 * through events for selection, dig completion, opening a block entity, destroyed block ids, and
 * chunks dug or built on.
 */
using System;
using UnityEngine;
using Uniject.Interface;
using Planet.Model.Map.Block;
using Planet.Service.UserInput;
using Planet.Tools.Map;
using Planet.Model.Map;

namespace Planet.Controller.Game
{
    public interface IBlockInteractionController : IReleasable
    {
        ProcessBlockResult TryRemoveBlock(Vector2 fingerPosition, DigEventArgs digEventArgs);
        ProcessBlockResult Build(Vector2 fingerPosition);
        ProcessBlockResult GetChunkRentStatus(Vector2 fingerPosition);

        void DigStart(Vector2 fingerPosition);
        void DigStop();
        void StartChargingBow();
        void TryToLaunchArrow();
        void TryToThrowItem();
        void EatingStart(float eatTime);
        void EatingStop();
        void TryToEatFood(DigEventArgs eatEventArgs);
        void HighlightBlock(bool state, Vector2 fingerPosition);
        void TryCastHook();
        void UpdateBlockSfxMaterial(Material material);

        event Action<bool> Selected;

        event Action<float> DigFinished;
        event Action<Block, Vector3i> OpenEntity;
        event Action<byte> BlockDestroyed;

        event Action<IChunk> DigStarted;
        event Action<IChunk> BuiltOnChunk;
    }

    public enum ProcessUseBlockResult
    {
        Success,
        RentChunk,
        Failed
    }

    /// <summary>
    /// Outcome of the finger-position calls above. Besides Success and Failed, it separates
    /// spawn-zone, rented-chunk and own-chunk cases and a TV-block dig during battle mode.
    /// </summary>
    public enum ProcessBlockResult
    {
        Success,
        SpawnZone,
        Failed,
        RentedChunk,
        SuccessInMyChunk,
        DigTvBlockInBattleMode
    }
}
