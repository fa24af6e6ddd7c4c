/*
 * Declares what the game uses to drive the player's view. That covers camera, head and body
 * transforms and events for jumps, landing, step sounds, bow shots, focus and transform changes.
 * It also covers animations for digging, building, eating, attacks and the bow, plus particles,
 * status effects, camera settings, the held item, armor and skin. Initialize takes the environment
 * controller and game type, and Reset, ResetEffects and ResetSubscription are three separate reset
 * entry points.
 */
using System;
using System.Collections.Generic;
using Planet.Controller.Environment;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Model.Map.Block;
using Planet.Model.Map.Item;
using Planet.Model.StatusEffects;
using Planet.Tools;
using Planet.Tools.Map;
using protocol;
using Uniject;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.Entity
{
    public interface IPlayerView : IReleasable
    {
        event Action AnimationBlockHit;
        event Action<Vector3> CameraPositionChange;
        event Action Jumped;
        event Action Grounded;
        event Action<BlockData> PlayStepSound;

        event Action<float> ShootWithBow;

        /// <summary>
        /// The event has the same seven-argument shape as IPlayerMove.TransformChanged, including
        /// the nullable bool? and pMovementType? at the end, so a handler written for one fits the
        /// other.
        /// </summary>
        event Action<Vector3, float, float, long, bool, bool?, pMovementType?> TransformChanged;
        event Action<bool> ApplicationFocus;

        AudioListener AudioListener { get; }

        ITransform Body { get; }

        /// <summary>
        /// This is an ITransform here, while IPlayerEntity.Camera is a UnityEngine.Camera.
        /// </summary>
        ITransform Camera { get; }

        bool Enabled { get; set; }

        ITransform Head { get; }

        bool Invisibility { get; set; }


        bool IsCameraAnimated { get; }
        bool IsFreeHand { get; }
        bool IsPlayingBowAnimation { get; }

        bool Respawning { get; set; }

        ItemStack ItemStack { get; }

        Vector3i KillerPosition { get; set; }
        PlayerViewMode PlayerCameraMode { get; }

        Vector3 ServerPosition { get; }

        ToolType CurrentToolType { get; }

        Transform ToolEndPoint { get; }

        void AttackAnimation();

        void SwordAttackAnimation();

        void BlockWithPlayerChanged();

        void BowAnimation();

        void CastHook(bool active, bool playAnimation);

        void BuildAnimation(bool once);

        /// <summary>
        /// The method returns a Color32 with byte channels from 0 to 255. PlayStatusEffectWithColor
        /// takes a float Color with channels from 0 to 1, so a result passed there must be
        /// converted.
        /// </summary>
        Color32 CalcPotionLiquidColor(IList<pStatusEffect> effects);

        void DigAnimation(bool once);

        void EatingStart();

        void EatingStop();

        float InteractionLength { get; }

        float HighlightSize { get; }

        void HideParticles();

        void Initialize(IEnvironmentController environmentController, GameType gameType);

        void Look(Quaternion rotation);

        void PlayBubblesParticle();

        void PlayStatusEffectWithColor(Color color);

        void ResetSubscription();

        void ResetEffects();

        void RestoreCameraPosition(Vector3 eyeOffset);

        Ray ScreenPointToRay(Vector3 position);

        void SetBurningParticle(bool isBurning);

        void SetCurrentItem(ItemStack itemStack, ToolType toolType, bool force = false);

        void SetPlayerModelSkin(Texture texture);

        void SetFarClip(float fogDistance);

        /// <summary>
        /// immediate is true by default, so a plain SetFieldOfView(value) asks for the immediate
        /// form; pass false for the other one.
        /// </summary>
        void SetFieldOfView(int value, bool immediate = true);

        void SetLight(Color32 lightColor);

        void SetPosition(Vector3 value);

        void SetThirdCameraDistance(int value);

        void ShowParticles();

        void StartDieAnimation();

        void StopBubblesParticle();

        void StopDigAnimation();

        void StopStatusEffect();

        void TryToLaunchArrow();

        void CancelShooting();

        void TwitchCamera();

        void UpdateArmor(ItemStack[] armors);

        void UpdateCamera();

        void UpdateSkin();

        void UpdateWalkAnimDirection(bool isMoveBackward = false);

        void UpdateNauseaEffect(StatusEffect statusEffect);

        Ray ViewportPointToRay(Vector3 position);

        /// <summary>
        /// Through this interface, WalkAnimation(state) is the same call as WalkAnimation(state,
        /// false).
        /// </summary>
        void WalkAnimation(bool state, bool isSneaking = false);

        bool CanInteract(Vector3 position);

        void Reset();

        void SetHandItemVisible(bool state);

        void SetOptionsConditionForShadow(bool state);

        void StopDieAnimation();
    }
}
