/*
 * Movement contract that is initialized with head, camera and body transforms and reports jumps,
 * motion, step sounds and transform changes through events.
 */
using System;
using Planet.Model.Map.Block;
using protocol;
using Uniject;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.Entity
{
    public interface IPlayerMove : IReleasable
    {
        event Action Jumped;

        event Action<float, float, float> MoveEntity;

        event Action<Model.Map.Block.BlockData> PlayStepSound;

        /// <summary>
        /// The last two arguments are nullable, so handlers must accept null for the bool? and the
        /// pMovementType?.
        /// </summary>
        event Action<Vector3, float, float, long, bool, bool?, pMovementType?> TransformChanged;

        Vector3 LastCenterPosition { get; }

        /// <summary>
        /// isChangedBlock is false when the caller leaves it out.
        /// </summary>
        void CheckPositionChange(bool isChangedBlock = false);

        void Initialize(ITransform head, ITransform camera, ITransform body);

        void PlayerOnDamaged();

        void Remove();
    }
}
