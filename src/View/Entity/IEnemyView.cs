/*
 * A view of another player in the world: model, nickname, skin, armor, animations, particles,
 * sounds, highlight and death. It is driven through Init with EnemyInfo and a per-frame Update.
 */
using Planet.Enums;
using Planet.Model.Entity;
using Planet.Model.Network.Multiplayer;
using protocol;
using System;
using System.Collections.Generic;
using Uniject;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.Entity
{
    public interface IEnemyView : IMapEntityView
    {
        /// <summary>
        /// Carries a bool.
        /// </summary>
        event Action<bool> EnableStateChanged;

        Color Color { get; set; }

        bool Dead { get; }

        IEnemy Enemy { get; }

        Mesh Mesh { get; }

        SkinnedMeshRenderer ModelRenderer { get; }

        Color NicknameColor { get; }

        ITransform Transform { get; }

        void Action(ActionType action);

        void AttackAnimation();
        
        void BurningParticle(bool state);

        void UpdateNicknameTransform(Transform mainCameraTransform);

        /// <summary>
        /// The showSoul callback receives this view.
        /// </summary>
        void Die(Action<IEnemyView> showSoul);

        void DigAnimation(bool once);

        void EnableRenderer(bool state);

        void Init(EnemyInfo info);
        void PlayBubblesParticle();
        void PlaySound(AudioClip clip, float volume);
        void PlayStatusEffectWithColor(Color color);

        /// <summary>
        /// Takes whether entity renderers are enabled.
        /// </summary>
        void Resurrect(bool entityRenderersEnabled);

        /// <summary>
        /// Both SetArmor and WearArmor take protocol pItemStack lists; WearArmor also takes whether
        /// renderers are enabled.
        /// </summary>
        void SetArmor(List<pItemStack> armor);

        void SetHighlight(bool state);

        /// <summary>
        /// Takes a NicknameVisibilityConditions value along with the visibility flag.
        /// </summary>
        void SetNickNameTextVisible(NicknameVisibilityConditions visibilityCondition, bool isVisible);

        void SetSkin(long newSkinId);

        void StopStatusEffect();

        void Update();
        void WearArmor(List<pItemStack> armor, bool renderersEnabled);
    }
}
