using Planet.Enums;
using Planet.Enums.View;
using Uniject;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.Entity
{
    /// <summary>
    /// The player's camera, first or third person: where it looks, what it can reach and its twitch.
    /// </summary>
    public interface IPlayerCameraView : IReleasable
    {
        PlayerViewMode ViewMode { get; }

        bool IsInit { get; }

        bool IsCameraAnimated { get; set; }

        bool IsBowShooting { get; set; }

        /// <summary>
        /// How far the player can reach from the head.
        /// </summary>
        float InteractionLength { get; }

        float HighlightSize { get; }

        /// <summary>
        /// Must be called before the other members are used; IsInit is true afterwards.
        /// </summary>
        void Init(Camera camera, ITransform head, ITransform body, TweenPosition tweenCamera, TweenRotation tweenRotationCamera, GameType gameType);

        void SetPlayerBody(IPlayerBody playerBody);

        void TwitchCamera();

        void Look(Quaternion rotation);

        void Reset();

        Ray GetRayFromHead(Vector3 position);

        bool CanInteract(Vector3 position);

        void Update();

        void SetThirdCameraDistance(int value);
    }
}
