/*
 * Enemy-view pool on the shared base, with enemies grouped by Vector3i position. It adds a build
 * animation per player id, HUD nickname visibility checked against the camera transform, and a
 * shadow option switch. TargetsForNicknameUpdated passes a list of enemy views.
 */
namespace Planet.Service.EntityPool
{
    using System;
    using System.Collections.Generic;
    using Planet.Tools.Map;
    using Planet.View.Entity;
    using Uniject.Interface;
    using UnityEngine;

    public interface IEntityPoolService : IEntityPoolServiceBase<IEnemyView>, IReleasable
    {
        event Action<List<IEnemyView>> TargetsForNicknameUpdated;

        Dictionary<Vector3i, List<IEnemyView>> Enemies { get; }

        void PlayBuildAnimation(long playerId);

        void CheckVisibilityNicknameViaHUD(bool state, Transform mainCameraTransform);

        void SetOptionsConditionForShadow(bool state);
    }
}
