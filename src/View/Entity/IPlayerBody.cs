/*
 * Exposes the pieces of a player body model that other code drives directly. These are the
 * animator and its event handler, the body renderer, each armor piece, particle effects, the
 * held-tool objects and the blob shadow. It also offers calls to swap the skin, put an item on the
 * head and change the render layer.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Tools;
using Planet.View.Game.Toolbox.ArmorWindow.Components;
using Uniject;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.Entity
{
    public interface IPlayerBody : ITestableComponent, IReleasable
    {
        AnimationEventHandler AnimationEventHandler { get; }
        Animator Animator { get; }

        /// <summary>
        /// Groups armor pieces by ArmorType, each entry an array of ArmorModel; the single-piece
        /// properties below are separate getters of that same type.
        /// </summary>
        Dictionary<ArmorType, ArmorModel[]> ArmorModels { get; }

        SkinnedMeshRenderer BodyRenderer { get; }

        ParticleSystem BubblesParticle { get; }
        /// <summary>
        /// This is a GameObject here, whereas IPlayerEntity exposes BurningParticle as a
        /// ParticleSystem.
        /// </summary>
        GameObject BurningParticle { get; }

        ArmorModel ChestPlate { get; }

        ParticleSystem EatingEffect { get; }
        Renderer EatingRenderer { get; }

        GameObject Head { get; }

        ArmorModel Helmet { get; }

        ArmorModel LArm { get; }

        ArmorModel LBoot { get; }

        ArmorModel LLeggings { get; }

        GameObject PlayerModel { get; }

        ArmorModel PumpkinHead { get; }

        /// <summary>
        /// The property is write-only, so callers can assign the pumpkin material but cannot read
        /// it back through this interface.
        /// </summary>
        Material PumpkinMaterial { set; }

        ArmorModel RArm { get; }

        ArmorModel RBoot { get; }

        ArmorModel RLeggings { get; }

        ParticleSystem StatusEffect { get; }

        Renderer StatusRenderer { get; }

        VisibilityChecker VisibilityChecker { get; }

        MeshFilter ToolFilter { get; }

        GameObject ToolGameObject { get; }

        MeshRenderer ToolRenderer { get; }

        Transform ToolEndPoint { get; }

        GameObject BlobShadowProjector { get; }

        BlobShadowVisibilityConditions CurrentBlobShadowVisibilityConditions { get; set; }

        /// <summary>
        /// meshData is null when the caller leaves it out.
        /// </summary>
        void PutOnItemHead(bool isPutOn, Model.Map.IMeshData meshData = null);

        void SetPlayerModelSkin(Texture texture);

        void SetLayer(int newLayer);
    }
}
