/*
 * Drives a player model's animations: build, dig, attack, eat and bow, each with a stop method. It
 * also handles walking, particles, status effect colors, held item, armor, light level, skin and
 * shadow options. Events report when an animation hits the target block and when the bow shoots.
 */
using Planet.Controller.Environment;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Model.Map.Block.Data;
using Planet.Model.Map.Item;
using Planet.Model.Options;
using Planet.Model.Singleplayer.Map;
using Planet.Scripts;
using Planet.Scripts.Controller;
using Planet.Tools.Map;
using System;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.Entity
{
    public interface IAnimationView : IReleasable
    {
        PlayerViewMode PlayerMode { get; }
        bool Enabled { get; set; }

        bool IsPlayingBowAnimation { get; }

        bool Invisibility { get; set; }

        /// <summary>
        /// once is a flag on both BuildAnimation and DigAnimation.
        /// </summary>
        void BuildAnimation(bool once);

        void DigAnimation(bool once);

        void AttackAnimation();
        void SwordAttackAnimation();
        void EatAnimation();

        void BowAnimation();

        void HideParticles();
        void ShowParticles();
        void SetBurningParticle(bool isburning);

        void StopBuildAnimation();

        void StopDigAnimation();

        void StopEatAnimation();

        void StopBowAnimation();

        void StopAllAnimations();

        void StopBubblesParticle();

        void StopStatusEffect();

        /// <summary>
        /// Works alongside BowAnimation and the ShootWithBow event, which carries a float.
        /// </summary>
        void TryToLaunchArrow();

        /// <summary>
        /// isSneaking defaults to false.
        /// </summary>
        void WalkAnimation(bool state, bool isSneaking = false);

        /// <summary>
        /// isMoveBackward defaults to false.
        /// </summary>
        void UpdateWalkAnimDirection(bool isMoveBackward = false);

        void SetVisionMode(bool isVisible);
        void SetItem(ItemStack itemStack, ToolType toolType);

        ItemStack ItemStack { get; }
        
        Transform ToolEndPoint { get; }

        void ChangeArmor(ItemStack[] armors);
        void ChangeLightLevel(Color lightLevel);

        void PlayBubblesParticle();

        void PlayStatusEffectWithColor(Color color);

        void SetPlayerBody(IPlayerBody playerBody);

        event Action AnimationHitTargetBlock;

        event Action<float> ShootWithBow;

        void UpdateSkin();

        /// <summary>
        /// Receives the environment controller.
        /// </summary>
        void Init(IEnvironmentController environmentController);

        void SetOptionsConditionForShadow(bool state);
    }
}
