/*
 * Wraps the player model prefab and gives other view code its bones, renderers, particle systems
 * and armor pieces. The constructor builds ArmorModels, which groups the armor pieces by
 * ArmorType. Other code, such as PlayerDeath, looks pieces up there to show, hide or tint them.
 * Besides plain getters, the class sets the layer for the whole hierarchy, swaps the head item
 * mesh, changes the body skin texture and switches the blob shadow projector on or off by
 * visibility condition.
 */
using Planet.Enums;
using Planet.Enums.View;
using Planet.Model.Map;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.View.Entity;
using Planet.View.Game.Toolbox.ArmorWindow.Components;
using System.Collections.Generic;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;

public class PlayerBody : TestableComponent, IPlayerBody
{
    /// <summary>
    /// The Animator's GameObject, captured once in the constructor. SetLayer and PutOnItemHead use
    /// it as the root of the visible body.
    /// </summary>
    private readonly GameObject _playerModel;

    /// <summary>
    /// Backing store of CurrentBlobShadowVisibilityConditions. Only that setter changes it, and the
    /// value decides whether the projector is active.
    /// </summary>
    private BlobShadowVisibilityConditions _currentCurrentBlobShadowVisibilityConditions;
    [Specify] private Animator _animator;
    [Specify] private AnimationEventHandler _animationEventHandler;
    [Specify("FireParticle")] private GameObject _burningParticle;
    [Specify("model/spin/body_spinner/neck_spinner/head_spinner/head")] private GameObject _head;
    [Specify("BubblesParticle")] private ParticleSystem _bubblesParticle;
    [Specify("StatusEffect")] private ParticleSystem _statusEffect;
    [Specify("StatusEffect")] private Renderer _statusRenderer;
    [Specify("EatingParticle")] private ParticleSystem _eatingEffect;
    [Specify("EatingParticle")] private Renderer _eatingRenderer;
    [Specify("model/player")] private readonly VisibilityChecker _visibilityChecker;
    [Specify("model/player")] private SkinnedMeshRenderer _bodyRenderer;
    [Specify("model/spin/body_spinner/body/armor_chestplate", CreateIfMissing = true)] private ArmorModel _chestPlate;
    [Specify("model/player")] private SkinnedMeshRenderer _modelMeshRenderer;
    [Specify("model/spin/body_spinner/neck_spinner/head_spinner/head/armor_helmet", CreateIfMissing = true)] private ArmorModel _helmet;
    [Specify("model/spin/body_spinner/arm_top_l/armor_shoulder_l", CreateIfMissing = true)] private ArmorModel _lArm;
    [Specify("model/leg_top_l/leg_mid_l/armor_boot_l", CreateIfMissing = true)] private ArmorModel _lBoot;
    [Specify("model/leg_top_l/armor_leggings_l", CreateIfMissing = true)] private ArmorModel _lLeggings;
    [Specify("model/spin/body_spinner/neck_spinner/head_spinner/head/Pumpkin", CreateIfMissing = true)] private ArmorModel _pumpkinHead;
    [Specify("model/spin/body_spinner/arm_top_r/armor_shoulder_r", CreateIfMissing = true)] private ArmorModel _rArm;
    [Specify("model/leg_top_r/leg_mid_r/armor_boot_r", CreateIfMissing = true)] private ArmorModel _rBoot;
    [Specify("model/leg_top_r/armor_leggings_r", CreateIfMissing = true)] private ArmorModel _rLeggings;
    [Specify("model/spin/body_spinner/arm_top_r/arm_mid_r/arm_r/Weapon")] private MeshFilter _weaponFilter;
    [Specify("model/spin/body_spinner/arm_top_r/arm_mid_r/arm_r/Weapon")] private MeshRenderer _weaponRenderer;
    [Specify("model/spin/body_spinner/arm_top_r/arm_mid_r/arm_r/Weapon")] private GameObject _weaponGameObject;
    [Specify("model/spin/body_spinner/neck_spinner/head_spinner/head/Pumpkin")]
    private MeshRenderer _pumpkinRenderer;
    [Specify("model/spin/body_spinner/neck_spinner/head_spinner/head/Pumpkin")]
    private MeshFilter _pumpkinFilter;
    [Specify("BlobShadowProjector")] private GameObject _blobShadowProjector;

    public PlayerBody([Resource("Prefabs/Entity/PlayerModel")] TestableGameObject obj) : base(obj)
    {
        // The body reads _animator and the armor properties without assigning them, so these
        // fields must already be filled when base(obj) returns. Otherwise this first line throws a
        // NullReferenceException.
        _playerModel = _animator.gameObject;
        // Puts the model at its parent's origin, so it sits exactly on the parent's transform.
        obj.Transform.LocalPosition = Vector3.zero;
        // Boots and leggings each map to a left and a right piece, and the chest plate also drives
        // both shoulder pieces. The pumpkin head is left out, so code that iterates ArmorModels,
        // such as the lighting tint in PlayerDeath, skips it.
        var armorModel = new Dictionary<ArmorType, ArmorModel[]>();
        armorModel.Add(ArmorType.Boots, new [] { LBoot, RBoot });
        armorModel.Add(ArmorType.Helmet, new [] { Helmet });
        armorModel.Add(ArmorType.ChestPlate, new [] { ChestPlate, LArm, RArm });
        armorModel.Add(ArmorType.Leggins, new [] { LLeggings, RLeggings });
        ArmorModels = armorModel;
    }

    public SkinnedMeshRenderer ModelMeshRenderer { get { return _modelMeshRenderer; } }
    public AnimationEventHandler AnimationEventHandler { get { return _animationEventHandler; } }

    public Animator Animator
    {
        get { return _animator; }
    }

    /// key - armor type, value - visible mesh(es), if there's more than one, presumably from the same armor type
    public Dictionary<ArmorType, ArmorModel[]> ArmorModels { get; private set; }

    public SkinnedMeshRenderer BodyRenderer
    {
        get { return _bodyRenderer; }
    }

    public ParticleSystem BubblesParticle
    {
        get { return _bubblesParticle; }
    }

    public GameObject BurningParticle
    {
        get { return _burningParticle; }
    }

    public ArmorModel ChestPlate
    {
        get { return _chestPlate; }
    }

    public ParticleSystem EatingEffect
    {
        get { return _eatingEffect; }
    }

    public Renderer EatingRenderer
    {
        get { return _eatingRenderer; }
    }

    public GameObject Head
    {
        get { return _head; }
    }

    public ArmorModel Helmet
    {
        get { return _helmet; }
    }

    public ArmorModel LArm
    {
        get { return _lArm; }
    }

    public ArmorModel LBoot
    {
        get { return _lBoot; }
    }

    public ArmorModel LLeggings
    {
        get { return _lLeggings; }
    }

    public GameObject PlayerModel
    {
        get { return _playerModel; }
    }

    public ArmorModel PumpkinHead
    {
        get { return _pumpkinHead; }
    }

    public Material PumpkinMaterial { set { _pumpkinRenderer.material = value; } }

    public ArmorModel RArm
    {
        get { return _rArm; }
    }

    public ArmorModel RBoot
    {
        get { return _rBoot; }
    }

    public ArmorModel RLeggings
    {
        get { return _rLeggings; }
    }

    public ParticleSystem StatusEffect
    {
        get { return _statusEffect; }
    }

    public Renderer StatusRenderer
    {
        get { return _statusRenderer; }
    }

    public VisibilityChecker VisibilityChecker
    {
        get { return _visibilityChecker; }
    }

    public MeshFilter ToolFilter
    {
        get { return _weaponFilter; }
    }

    public GameObject ToolGameObject
    {
        get { return _weaponGameObject; }
    }

    public MeshRenderer ToolRenderer
    {
        get { return _weaponRenderer; }
    }

    /// <summary>
    /// Returns the weapon object's own transform, so here the tool end point is the weapon pivot
    /// itself. Subclasses may override it.
    /// </summary>
    public virtual Transform ToolEndPoint
    {
        get { return ToolGameObject.transform; }
    }

    public GameObject BlobShadowProjector
    {
        get { return _blobShadowProjector; }
    }

    public BlobShadowVisibilityConditions CurrentBlobShadowVisibilityConditions
    {
        get { return _currentCurrentBlobShadowVisibilityConditions; }
        set
        {
            _currentCurrentBlobShadowVisibilityConditions = value;
            // The projector is on only for BlobShadowVisibilityConditions.All, and every other
            // value turns it off. The field is stored first, so the getter always matches the
            // projector state.
            _blobShadowProjector.SetActive(_currentCurrentBlobShadowVisibilityConditions ==
                                           BlobShadowVisibilityConditions.All);
        }
    }

    /// <summary>
    /// Sets the layer on every descendant of the model, inactive ones included, because
    /// GetComponentsInChildren is called with includeInactive set to true. This lets a camera's culling
    /// mask include or exclude the whole body.
    /// </summary>
    public void SetLayer(int newLayer)
    {
        var transforms = PlayerModel.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < transforms.Length; i++)
        {
            transforms[i].gameObject.layer = newLayer;
        }
    }

    public void PutOnItemHead(bool isPutOn, IMeshData meshData = null)
    {
        // The head item is toggled before any mesh work. A call with isPutOn true and no meshData
        // therefore shows whatever mesh the filter already holds.
        _pumpkinHead.Obj.SetActive(isPutOn);
        // Keeps the head item in the same layer as the model root, so a camera culling mask treats
        // both alike.
        if (_pumpkinHead.Obj.layer != PlayerModel.layer)
            _pumpkinHead.Obj.layer = PlayerModel.layer;
        // Removing the item, or showing it without new data, leaves the filter's current mesh
        // untouched.
        if (!isPutOn || meshData == null)
            return;
        // Each call with data builds a fresh Mesh from meshData and assigns it as the head item
        // filter's shared mesh.
        Mesh pumpkinMesh = new Mesh();
        meshData.ToMesh(pumpkinMesh, null);
        pumpkinMesh.CalculateNormals(Vector3.one*0.5f);
        _pumpkinFilter.sharedMesh = pumpkinMesh;
    }

    public void SetPlayerModelSkin(Texture texture)
    {
        // In Unity, reading .material gives this renderer its own material instance. The texture
        // change therefore affects only this body, not other users of the shared material.
        _bodyRenderer.material.mainTexture = texture;
    }

    public IList<IReleasable> Release()
    {
        // Destroys the whole model object. It returns an empty list rather than null, so callers
        // can iterate the result directly.
        Obj.Destroy();
        return new List<IReleasable>();
    }
}
