/*
 * Declares eight RotateDirection values and a releasable checker. The checker takes a world block
 * position and returns a bool. Alongside it are properties for blocks to remove, a protocol map
 * entity type and a mob spawn position.
 */
using Uniject.Interface;
using Planet.Tools.Map;
using UnityEngine;
using protocol;
using System.Collections.Generic;

namespace Planet.Service.SinglePlayer.MobPatternChecker {

    public enum RotateDirection
    {
        Forward,
        Back,
        Left,
        Right,
        HorizontalForward,
        HorizontalBack,
        HorizontalLeft,
        HorizontalRight
    }

    public interface IMobPatternChecker : IReleasable
    {
        List<Vector3i> BlocksForRemove { get; }

        pMapEntityType MapEntityType { get; }

        Vector3 MobSpawnPosition { get; }

        bool Check(Vector3i worldPosition);
    }
}
