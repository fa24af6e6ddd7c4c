/*
 * Drives the on-screen avatar of another player by mirroring an IEnemy model onto a player body's
 * animator, renderers, nickname label, held tool and armor models. Init fills the model and
 * visuals from an EnemyInfo and leaves the view disabled. Setting Enabled later builds the
 * equipment, and the body's visibility-checker callbacks hide or restore it as the avatar leaves
 * or enters view. Action and MoveTo turn incoming actions and positions into animator parameters,
 * tool meshes and a head-turn target, which UnityEventServiceOnUpdate advances each frame. Colour,
 * highlight and armor state kept in fields (_lastColorModelRenderer, _highlightState, _armored) is
 * reapplied whenever equipment is rebuilt or the view is re-enabled.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using protocol;
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Item;
using Planet.Model.Map.Item.Data;
using Planet.Model.Network.Multiplayer;
using Planet.Service.Skin;
using Planet.Service.Tools;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.View.Game.Toolbox.ArmorWindow.Components;
using Uniject;
using Uniject.Impl;
using UnityEngine;
using UnityEngine.UI;
using Ninject;
using Uniject.Interface;
using Component = UnityEngine.Component;
using MathU = UnityEngine.Mathf;

namespace Planet.View.Entity
{
    /// <summary>
    /// View for one remote player. It owns the per-renderer body material it destroys in Release,
    /// and the tool mesh it builds in ShowItem.
    /// </summary>
    public class EnemyView : MapEntityView, IEnemyView
    {
        /// <summary>
        /// Resolved through the Specify attribute. The constructor reads this label's local
        /// position, so it has to be populated before the constructor body runs.
        /// </summary>
        [Specify("Name")]
        private readonly Text _nickName;

        [Specify("Name")]
        private readonly LookAtCamera _lookAtCamera;

        /// <summary>
        /// Bounds applied to the absolute walk speed in UnityEventServiceOnUpdate, while the sign
        /// is kept. For example, a WalkAnimationSpeed of -3 becomes -2, and 0.2 becomes 0.5.
        /// </summary>
        private const float MinWalkAnimSpeed = 0.5f;
        private const float MaxWalkAnimSpeed = 2.0f;
        /// <summary>
        /// Looked up once in the constructor and assigned to the body, pumpkin and armor materials,
        /// so that the two property names below exist for the outline setters.
        /// </summary>
        private const string OutlineShaderPath = "Custom/Outline";
        private const string OutlineColor = "_OutlineColor";
        private const string OutlineWidth = "_Outline";
        /// <summary>
        /// Animator layer and state names read while aiming, to pick the staged bow mesh.
        /// </summary>
        private const string SecondAnimLayerName = "Hands";
        private const string AimingAnimName = "LoopAiming";
        /// <summary>
        /// Used in degrees twice: as the pitch limit for the head, and as the yaw gap under which
        /// the body keeps its facing and only the head turns.
        /// </summary>
        private const float HeadRotationClamp = 30f;
        /// <summary>
        /// Scales elapsed time into the head-lerp factor. Quaternion.Lerp clamps that factor to 1,
        /// so the head reaches its target about a third of a second after MoveTo.
        /// </summary>
        private const float CurrentLerpMultiplier = 3f;
        /// <summary>
        /// Outline width used while highlighted; a width of 0 hides the outline.
        /// </summary>
        private const float DefaultOutlineWidth = 0.01f;

        private readonly IAtlasResources _atlasResources;
        private readonly Shader _outlineShader;

        private readonly IEnemy _enemy;
        private readonly IItemBuilder _itemBuilder;
        private readonly IItemSet _itemSet;
        private readonly ISkinService _skinService;
        private readonly IToolModelFactory _toolModelFactory;
        /// <summary>
        /// Animator parameter and state hashes are computed once here, instead of hashing strings
        /// on every call.
        /// </summary>
        private readonly int _movementSpeedMultiplier = Animator.StringToHash("MovementSpeed");
        private readonly int _eat = Animator.StringToHash("Eating");
        private readonly int _dig = Animator.StringToHash("Dig");
        private readonly int _attack = Animator.StringToHash("Attack");
        private readonly int _swordAttack = Animator.StringToHash("SwordAttack");
        private readonly int _loopIdle = Animator.StringToHash("LoopIdle");
        private readonly int _isAiming = Animator.StringToHash("IsAiming");
        private readonly int _isDigging = Animator.StringToHash("IsDigging");
        private readonly int _isMoving = Animator.StringToHash("IsMoving");
        /// <summary>
        /// Baseline height of the nickname label. Head items and helmets raise the label 0.2 above
        /// it, and an empty helmet slot puts it back.
        /// </summary>
        private readonly float _initialNickNamePosition;

        /// <summary>
        /// Armor slots as last received. WearArmor reads indices 0 to 3, so a non-null list needs
        /// at least four entries.
        /// </summary>
        private List<pItemStack> _armor;

        /// <summary>
        /// True when any of the four armor slots holds a non-zero item type. Colour changes reach
        /// the pumpkin and armor models only while this is set.
        /// </summary>
        private bool _armored;
        private Tween _damageTweenColor;
        private ToolType _currentToolType;
        /// <summary>
        /// Remembered so that re-enabling the view restores the outline width, and so that repeated
        /// SetHighlight calls with the same state do nothing.
        /// </summary>
        private bool _highlightState;
        private Tweener _tween;
        private AudioSource _soundSource;
        private Color _lastColorModelRenderer;
        private bool _isPumpkinInitialized;
        /// <summary>
        /// Start and target of the head-rotation lerp, plus its start time. MoveTo sets all three,
        /// and UnityEventServiceOnUpdate interpolates between them.
        /// </summary>
        private Quaternion _nextHeadRotation;
        private Quaternion _currentHeadRotation;
        private float _timeStartedLerping;
        private readonly Material _playerNameNotFriendMaterial;
        private readonly Material _playerNameFriendMaterial;

        private readonly IPlayerBody _playerBody;
        /// <summary>
        /// Last item placed on the head, passed back to PutOnHeadItem when the head item is
        /// removed.
        /// </summary>
        private pItem _lastHeadItem;
        /// <summary>
        /// Mesh created by ShowItem for a non-tool item; it is destroyed before a replacement is
        /// built.
        /// </summary>
        private Mesh _itemMesh;
        /// <summary>
        /// Bit set of the nickname conditions met so far. The label shows only when every flag in
        /// AllNicknameVisibilityConditions is present.
        /// </summary>
        private NicknameVisibilityConditions CurrentNicknameVisibilityConditions { get; set; }

        private NicknameVisibilityConditions AllNicknameVisibilityConditions =>
            NicknameVisibilityConditions.NotInFog | NicknameVisibilityConditions.NotTooClose | NicknameVisibilityConditions.InCameraFrustrum;

        /// <summary>
        /// Compares the held item type with a literal id. The staged aiming meshes and the bow
        /// reset in StopAimingAnimation depend on it.
        /// </summary>
        private bool IsBowInHand => Enemy.CurrentItem.type == 261;

        /// <summary>
        /// Raised with the new value after every accepted Enabled assignment; Release clears all
        /// subscribers.
        /// </summary>
        public event Action<bool> EnableStateChanged;

        /// <summary>
        /// Stores the dependencies, parents the player body under this object and subscribes to its
        /// visibility events; Release removes those subscriptions. The nickname baseline and the
        /// inverse move interval are captured here.
        /// </summary>
        public EnemyView([Resource("Prefabs/Entity/Enemy", ScenePath = "Entities/Enemies")] TestableGameObject obj,
            [Resource("Materials/PlayerNameNotFriend")] Material playerNameNotFriendMaterial,
            [Resource("Materials/PlayerNameFriend")] Material playerNameFriendMaterial, IEnemy enemy, ISkinService skinService,
            IItemSet itemSet, IAtlasResources atlasResources, IToolModelFactory toolModelFactory, IItemBuilder itemBuilder,
            IUnityEventService unityEventService, IToolsService toolsService, IPlayerBody playerBody) : base(obj, enemy,
            unityEventService, toolsService)
        {
            _enemy = enemy;
            _itemSet = itemSet;
            _skinService = skinService;
            _toolModelFactory = toolModelFactory;
            _atlasResources = atlasResources;
            _itemBuilder = itemBuilder;
            _playerBody = playerBody;

            _playerBody.SetParentTransform(Obj.Transform.Transform.gameObject);
            _playerBody.VisibilityChecker.Visible += VisibilityCheckerOnVisible;
            _playerBody.VisibilityChecker.Invisible += VisibilityCheckerOnInvisible;

            _outlineShader = Shader.Find(OutlineShaderPath);

            _playerNameNotFriendMaterial = playerNameNotFriendMaterial;
            _playerNameFriendMaterial = playerNameFriendMaterial;

            _initialNickNamePosition = _nickName.transform.localPosition.y;

            // Stored as a reciprocal, so a 0.2 s interval becomes 5. A zero setting gives positive
            // infinity, because float division does not throw.
            MinTimeBetweenMoveActionInverted = 1f / toolsService.SetupProtocolSettings.MinTimeBetweenMoveActionInSeconds;
        }

        [Inject]
        public override IShadowView ShadowView { get; set; }

        /// <summary>
        /// Created lazily on the player model the first time a sound is played or aiming stops with
        /// the bow.
        /// </summary>
        private AudioSource AudioSource => _soundSource ?? (_soundSource = _playerBody.PlayerModel.AddComponent<AudioSource>());

        public Color NicknameColor => _nickName.color;

        /// <summary>
        /// Reads the body material colour. The setter does nothing before Init, and otherwise tints
        /// the body, the nickname, the tool (only while an item is held) and the armor (only while
        /// armored).
        /// </summary>
        public Color Color
        {
            get => _playerBody.BodyRenderer.material.color;
            set
            {
                if (!IsInitialized)
                {
                    return;
                }

                _lastColorModelRenderer = value;

                _playerBody.BodyRenderer.material.color = _lastColorModelRenderer;
                _nickName.color = value;

                // An item type above zero means something is in hand, so the tool renderer shares
                // the body tint.
                if (Enemy.CurrentItem.type > 0)
                {
                    _playerBody.ToolRenderer.material.color = _lastColorModelRenderer;
                }

                if (!_armored)
                {
                    return;
                }

                _playerBody.PumpkinHead.SetColor(value);

                foreach (var pair in _playerBody.ArmorModels)
                {
                    foreach (var armorModel in pair.Value)
                    {
                        armorModel.SetColor(value);
                    }
                }
            }
        }

        public bool Dead => _enemy.Dead;

        public IEnemy Enemy => _enemy;

        public Mesh Mesh => _playerBody.BodyRenderer.sharedMesh;

        public SkinnedMeshRenderer ModelRenderer => _playerBody.BodyRenderer;

        public ITransform Transform => Obj.Transform;

        protected override GameObject BlobShadowProjector => _playerBody.BlobShadowProjector;

        /// <summary>
        /// Maps a network action onto an animation or an equipment change; it is ignored once the
        /// object is destroyed or the enemy is dead.
        /// </summary>
        public void Action(ActionType action)
        {
            if (Obj.destroyed || Dead)
            {
                return;
            }

            switch (action)
            {
                case ActionType.Click:
                    DigAnimation(true);
                    break;
                case ActionType.HoldStart:
                    DigAnimation(false);
                    break;
                case ActionType.HoldFinish:
                    StopDigAnimation();
                    break;
                case ActionType.StartAiming:
                    StartAimingAnimation();
                    break;
                case ActionType.StopAiming:
                    StopAimingAnimation();
                    break;
                case ActionType.Eat:
                    PlayEatAnimation();
                    break;
                case ActionType.ChangeItem:
                    // Item types listed in ToolCollection are drawn with a tool-factory mesh.
                    // Every other item gets a mesh built from the item set.
                    if (ToolCollection.Types.ContainsKey(Enemy.CurrentItem.type))
                    {
                        _currentToolType = ToolCollection.Types[Enemy.CurrentItem.type];
                        ShowWeapon();
                    }
                    else
                    {
                        // RemoveItem hides the tool object and resets the tool type before
                        // ShowItem runs. ShowItem returns early for an empty hand, so the hand
                        // stays empty.
                        RemoveItem();
                        ShowItem();
                    }

                    break;
            }
        }

        public void UpdateNicknameTransform(Transform mainCameraTransform)
        {
            _lookAtCamera.UpdateMainCameraTransform(mainCameraTransform);
        }

        /// <summary>
        /// Snaps the model to the last received position, placed at the bottom centre of its
        /// bounds, and marks it dead so that Enabled can no longer be set to true. It then tips the
        /// model over in 0.5 s and calls showSoul when that tween finishes.
        /// </summary>
        public void Die(Action<IEnemyView> showSoul)
        {
            _enemy.SetPositionAndBounds(LastReceivedPosition);
            Obj.Transform.Position = new Vector3(_enemy.BoundingBox.Center.x, _enemy.BoundingBox.MinY, _enemy.BoundingBox.Center.z);
            _enemy.Dead = true;
            StopAllAnimation();
            ResetMovement();

            // The tween is kept in _tween so that Resurrect and Release can cancel it through
            // KillTween.
            _tween = Obj.Transform.Transform.transform.DORotateQuaternion(Obj.Transform.Rotation * Quaternion.FromToRotation(Vector3.up, Vector3.back), 0.5f)
                .SetEase(Ease.InCubic).OnComplete(() => { showSoul?.Invoke(this); });
            // Clears every blob-shadow condition, so the shadow is hidden while dead.
            CurrentBlobShadowVisibilityConditions = BlobShadowVisibilityConditions.None;
        }

        /// <summary>
        /// Sets the head to turn toward the incoming pitch and yaw, and lets the body turn only for
        /// large yaw changes. Nothing happens before Init or after destruction.
        /// </summary>
        public override void MoveTo(Vector3 mpPosition, Vector3 mpRotation, bool isInstant)
        {
            if (!IsInitialized || IsDestroyed)
            {
                return;
            }

            var switchedRotation = new Vector3(0, mpRotation.y);
            // Pitch is turned into a signed angle and clamped to ±30. For example, x = 350 gives
            // DeltaAngle -10 and therefore 10, while x = 60 gives 60, which is clamped to 30.
            var clampedRotationX = MathU.Clamp(-MathU.DeltaAngle(mpRotation.x, 0), -HeadRotationClamp, HeadRotationClamp);
            var nextRotation = Quaternion.Euler(new Vector3(clampedRotationX, mpRotation.y));
            var nextForwardVector = (nextRotation * Vector3.forward);
            var currentForwardVector = (Quaternion.Euler(MapEntity.Rotation) * Vector3.forward);
            _currentHeadRotation = _playerBody.Head.transform.rotation;
            _nextHeadRotation = nextRotation;
            _timeStartedLerping = Time.time;

            // The gap is measured in the horizontal plane. With the body at yaw 0, an incoming yaw
            // of 20 keeps the body still and turns only the head, while 45 turns the body to 45.
            if (Vector2.Angle(new Vector2(nextForwardVector.x, nextForwardVector.z),
                    new Vector2(currentForwardVector.x, currentForwardVector.z)) < HeadRotationClamp)
            {
                switchedRotation = MapEntity.Rotation;
            }

            // A dead enemy is always moved instantly, whatever isInstant says.
            base.MoveTo(mpPosition, switchedRotation, _enemy.Dead || isInstant);
        }

        /// <summary>
        /// With once set, the dig state plays a single time. Otherwise the IsDigging flag is raised
        /// and stays on until StopDigAnimation clears it.
        /// </summary>
        public void DigAnimation(bool once)
        {
            if (!_playerBody.Animator.isActiveAndEnabled)
            {
                return;
            }

            if (!once)
            {
                _playerBody.Animator.SetBool(_isDigging, true);
            }
            else
            {
                _playerBody.Animator.Play(_dig);
            }
        }

        /// <summary>
        /// Plays the sword swing only when the cached tool type is Sword, and the generic attack
        /// for any other tool type.
        /// </summary>
        public void AttackAnimation()
        {
            if (!_playerBody.Animator.isActiveAndEnabled)
            {
                return;
            }

            if (_currentToolType.Equals(ToolType.Sword))
            {
                _playerBody.Animator.Play(_swordAttack);
            }
            else
            {
                _playerBody.Animator.Play(_attack);
            }
        }

        /// <summary>
        /// Order matters here. IsInitialized is set before the colour, armor and outline work that
        /// depends on it. Enabled is set false last, so equipment stays hidden until a caller
        /// enables the view.
        /// </summary>
        public void Init(EnemyInfo info)
        {
            _enemy.Initialize(info);
            SetSkin(info.SkinId);

            var position = info.MpPosition.Position;
            _enemy.Rotation = info.MpPosition.Rotation;
            Obj.Transform.Position = Chunk.ToWorldPosition(position);
            Obj.Transform.Rotation = Quaternion.Euler(info.MpPosition.Rotation);
            NextPosition = Chunk.ToWorldPosition(position);
            _currentHeadRotation = _nextHeadRotation = _playerBody.Head.transform.rotation;

            _nickName.text = info.Name;
            _nickName.color = Enemy.IsFriend ? Color.green : Color.white;
            // Only the NotTooClose flag is set here. The label stays hidden until the visibility
            // callbacks and other callers add the remaining flags.
            SetNickNameTextVisible(NicknameVisibilityConditions.NotTooClose, true);
            _nickName.material = Enemy.IsFriend ? _playerNameFriendMaterial : _playerNameNotFriendMaterial;

            Obj.name = "Enemy " + info.Name + ":" + info.Id;
            LastBlockPosition = _enemy.Position3I;
            LastReceivedPosition = _enemy.Position;
            IsInitialized = true;
            _armor = info.Armor;
            Enemy.CurrentItem = info.Item;
            // Caches the tool type of the starting item; any item absent from ToolCollection maps
            // to None.
            _currentToolType = ToolCollection.Types.ContainsKey(Enemy.CurrentItem.type)
                ? ToolCollection.Types[Enemy.CurrentItem.type]
                : ToolType.None;

            // Switching the body, pumpkin and armor materials to the outline shader gives them the
            // outline properties that SetOutlineWidth and SetOutlineColor look for.
            _playerBody.BodyRenderer.material.shader = _outlineShader;

            _playerBody.PumpkinMaterial = _atlasResources.TransparentAtlas.Material;
            _playerBody.PumpkinHead.Shader = _outlineShader;

            foreach (var pair in _playerBody.ArmorModels)
            {
                foreach (var armorModel in pair.Value)
                {
                    armorModel.Shader = _outlineShader;
                }
            }

            SetOutlineWidth(0f);

            Enabled = false;
        }

        /// <summary>
        /// Reapplies the friend styling: friends get the friend material, a green name and a green
        /// outline. Others get the other material, the last body tint as name colour and a red
        /// outline. SetHighlight and Enabled call this.
        /// </summary>
        public void Update()
        {
            if (Enemy.IsFriend)
            {
                _nickName.material = _playerNameFriendMaterial;
                _nickName.color = Color.green;
                SetOutlineColor(Color.green);
            }
            else
            {
                _nickName.material = _playerNameNotFriendMaterial;
                _nickName.color = _lastColorModelRenderer;
                SetOutlineColor(Color.red);
            }
        }

        public void PlayBubblesParticle()
        {
            _playerBody.BubblesParticle.Play();
        }

        /// <summary>
        /// Does nothing while the view is disabled. The spatial blend of 1 makes the sound fully
        /// 3D, positioned at the player model.
        /// </summary>
        public void PlaySound(AudioClip clip, float volume)
        {
            if (!Enabled)
            {
                return;
            }

            if (!AudioSource.isPlaying || AudioSource.clip != clip)
            {
                AudioSource.spatialBlend = 1f;

                AudioSource.PlayOneShot(clip, volume);
            }
        }

        public void BurningParticle(bool state)
        {
            _playerBody.BurningParticle.SetActive(state);
        }

        /// <summary>
        /// Cancels the death and damage tweens. The upright rotation is restored only if the enemy
        /// was dead, the outline is removed and the name colour is reset. Dead is cleared before
        /// CheckVisibility so that the visibility handling treats the enemy as alive.
        /// </summary>
        public void Resurrect(bool entityRenderersEnabled)
        {
            KillTween();

            if (_enemy.Dead)
            {
                Obj.Transform.Rotation = Quaternion.identity;
                _enemy.Rotation = Quaternion.identity.eulerAngles;
            }

            SetOutlineWidth(0f);
            _nickName.color = Enemy.IsFriend ? Color.green : Color.white;

            _enemy.Dead = false;

            if (entityRenderersEnabled)
            {
                CheckVisibility();
            }
        }

        /// <summary>
        /// A repeated call with the same state is skipped. Otherwise the outline width is toggled,
        /// and Update reapplies the outline colour that matches friend status.
        /// </summary>
        public void SetHighlight(bool state)
        {
            if (_highlightState == state)
            {
                return;
            }

            SetOutlineWidth(state ? DefaultOutlineWidth : 0f);
            Update();
            _highlightState = state;
        }

        /// <summary>
        /// Applies the texture for the skin id to the body material and records the id on the
        /// model.
        /// </summary>
        public void SetSkin(long newSkinId)
        {
            var newSkinTexture = _skinService.GetSkinTextureBySkinId(newSkinId);
            _playerBody.BodyRenderer.material.mainTexture = newSkinTexture;
            Enemy.SkinId = newSkinId;
        }

        /// <summary>
        /// Replaces the armor list and rebuilds the armor models at once. SetArmor below only
        /// stores the list and waits for the next WearArmor.
        /// </summary>
        public void WearArmor(List<pItemStack> armor, bool renderersEnabled)
        {
            _armor = armor;
            WearArmor(renderersEnabled);
        }

        public void SetArmor(List<pItemStack> armor)
        {
            _armor = armor;
            Enemy.Info.Armor = armor;
        }

        /// <summary>
        /// Undoes the constructor's event subscriptions and stops the tweens before releasing. It
        /// also destroys the per-renderer body material that reading .material creates.
        /// </summary>
        public override IList<IReleasable> Release()
        {
            _playerBody.VisibilityChecker.Visible -= VisibilityCheckerOnVisible;
            _playerBody.VisibilityChecker.Invisible -= VisibilityCheckerOnInvisible;

            KillTween();
            Obj.Transform.Rotation = Quaternion.identity;
            EnableStateChanged = null;
            UnityEngine.Object.Destroy(_playerBody.BodyRenderer.material);
            return base.Release();
        }

        /// <summary>
        /// Enabling a dead enemy is refused. Enabling rebuilds all equipment, gives the pumpkin the
        /// helmet's shader and restores the outline for the current highlight state, while
        /// disabling hides all equipment. Every accepted assignment raises EnableStateChanged.
        /// </summary>
        public override bool Enabled
        {
            get => base.Enabled;
            set
            {
                if (Dead && value)
                {
                    return;
                }

                base.Enabled = value;

                if (value)
                {
                    EnableEquipment();

                    _playerBody.PumpkinMaterial = _atlasResources.TransparentAtlas.Material;
                    _playerBody.PumpkinHead.Shader = _playerBody.Helmet.Shader;
                    _playerBody.PumpkinHead.SetColor(_playerBody.BodyRenderer.material.color);
                    SetOutlineWidth(_highlightState ? DefaultOutlineWidth : 0f);
                    Update();
                }
                else
                {
                    DisableEquipment();
                }

                OnEnableStateChanged();
            }
        }

        /// <summary>
        /// Ignored while dead. A friend's nickname keeps its green colour. Unlike the Color setter,
        /// the tool renderer is tinted even when nothing is held.
        /// </summary>
        public override void SetColor(Color color)
        {
            if (Dead)
            {
                return;
            }

            _lastColorModelRenderer = color;

            if (!Enemy.IsFriend)
            {
                _nickName.color = color;
            }

            _playerBody.BodyRenderer.material.color = _lastColorModelRenderer;
            InitItemLight();

            if (!_armored)
            {
                return;
            }

            _playerBody.PumpkinHead.SetColor(color);

            foreach (var pair in _playerBody.ArmorModels)
            {
                foreach (var armorModel in pair.Value)
                {
                    armorModel.SetColor(color);
                }
            }
        }

        /// <summary>
        /// Flashes the body red for 0.25 s and then fades back to the given colour over another
        /// 0.25 s. The second tween replaces the first in _damageTweenColor, so calls made during
        /// either half are ignored.
        /// </summary>
        public override void VisualizeDamage(Color color)
        {
            if (_damageTweenColor != null && _damageTweenColor.IsPlaying())
            {
                return;
            }

            _damageTweenColor = DOTween.To(() => _playerBody.BodyRenderer.material.color, value => _playerBody.BodyRenderer.material.color = value,
                    Color.red, .25f)
                .OnComplete(() =>
                {
                    _damageTweenColor = DOTween.To(() => _playerBody.BodyRenderer.material.color, value => _playerBody.BodyRenderer.material.color = value,
                        color, .25f);
                });
        }

        /// <summary>
        /// Leaving the view clears the InCameraFrustrum flag, which hides the nickname, and hides
        /// the weapon and armor.
        /// </summary>
        protected override void VisibilityCheckerOnInvisible()
        {
            base.VisibilityCheckerOnInvisible();
            SetNickNameTextVisible(NicknameVisibilityConditions.InCameraFrustrum, false);
            DisableEquipment();
        }

        /// <summary>
        /// On becoming visible, the stored rotation is reapplied unless the enemy is dead, so a
        /// dead model keeps its tipped-over pose.
        /// </summary>
        protected override void VisibilityCheckerOnVisible()
        {
            base.VisibilityCheckerOnVisible();
            if (!_enemy.Dead)
            {
                Obj.Transform.Rotation = Quaternion.Euler(_enemy.Rotation);
            }

            SetNickNameTextVisible(NicknameVisibilityConditions.InCameraFrustrum, true);
            EnableEquipment();
        }

        /// <summary>
        /// Per-frame work. It updates the bow mesh stage while aiming, moves the head toward its
        /// target and sets the walk animation speed. Animations stop when the enemy is invisible or
        /// dead.
        /// </summary>
        public override void UnityEventServiceOnUpdate()
        {
            if (!Enabled)
            {
                return;
            }

            if (!_enemy.IsVisible || Dead)
            {
                StopAllAnimation();
                return;
            }

            if (IsBowInHand && _playerBody.Animator.isActiveAndEnabled && _playerBody.Animator.GetBool(_isAiming))
            {
                var layerIndex = _playerBody.Animator.GetLayerIndex(SecondAnimLayerName);
                var stateInfo = _playerBody.Animator.GetCurrentAnimatorStateInfo(layerIndex);
                if (stateInfo.IsName(AimingAnimName))
                {
                    var normalizedTime = stateInfo.normalizedTime;
                    // Stages follow progress through the aiming state: at 0.3 or more the mesh
                    // becomes BowStepThree, and from 0.15 it becomes BowStepTwo. For example, 0.2
                    // gives BowStepTwo; below 0.15 the mesh stays whatever StartAimingAnimation
                    // chose.
                    if (normalizedTime >= 0.3f)
                    {
                        _currentToolType = ToolType.BowStepThree;
                    }
                    else if (normalizedTime >= 0.15f)
                    {
                        _currentToolType = ToolType.BowStepTwo;
                    }

                    _playerBody.ToolFilter.mesh = _toolModelFactory[_currentToolType];
                }
            }

            // For example, 0.1 s after MoveTo the lerp factor is 0.3, so the head is 30% of the
            // way to its target.
            var amount = (Time.time - _timeStartedLerping) * CurrentLerpMultiplier;
            var currentHeadRotation = Quaternion.Lerp(_currentHeadRotation, _nextHeadRotation, amount);
            var nextForwardVector = (currentHeadRotation * Vector3.forward);
            var currentForwardVector = (Quaternion.Euler(MapEntity.Rotation) * Vector3.forward);

            // The head is written only while its interpolated facing stays within 30° of the body
            // yaw, so the head never twists past that range.
            if (Vector2.Angle(new Vector2(nextForwardVector.x, nextForwardVector.z),
                    new Vector2(currentForwardVector.x, currentForwardVector.z)) < HeadRotationClamp)
            {
                _playerBody.Head.transform.rotation = currentHeadRotation;
            }

            base.UnityEventServiceOnUpdate();

            // The walk speed is set only while the moving flag is on, because OnMovementCompleted
            // resets the speed to 1.
            if (!_playerBody.Animator.isActiveAndEnabled || !_playerBody.Animator.GetBool(_isMoving))
            {
                return;
            }

            // Sneaking always uses the minimum speed, and the sign of WalkAnimationSpeed is kept.
            // For example, -3 while sneaking gives -0.5.
            var walkAnimSpeed = MathU.Sign(WalkAnimationSpeed) *
                                (_enemy.IsSneaking ? MinWalkAnimSpeed : MathU.Clamp(Math.Abs(WalkAnimationSpeed), MinWalkAnimSpeed, MaxWalkAnimSpeed));

            _playerBody.Animator.SetFloat(_movementSpeedMultiplier, walkAnimSpeed);
        }

        /// <summary>
        /// The damage tween is only killed. The movement or death tween is killed and also nulled,
        /// so a later call does nothing.
        /// </summary>
        private void KillTween()
        {
            _damageTweenColor?.Kill();

            if (_tween == null)
            {
                return;
            }

            _tween.Kill();
            _tween = null;
        }

        protected override void OnMovementCompleted()
        {
            StopWalkAnimation();
        }

        private void StopWalkAnimation()
        {
            if (!_playerBody.Animator.isActiveAndEnabled)
            {
                return;
            }

            _playerBody.Animator.SetFloat(_movementSpeedMultiplier, 1f);
            _playerBody.Animator.SetBool(_isMoving, false);
        }

        protected override void OnMovementStarted()
        {
            if (!_playerBody.Animator.isActiveAndEnabled)
            {
                return;
            }

            _playerBody.Animator.SetBool(_isMoving, true);
        }

        /// <summary>
        /// By default this hides both weapon and armor. ShowWeapon and RemoveItem pass armor false
        /// to hide only the held tool. The head item is removed only when the pumpkin object is
        /// active.
        /// </summary>
        private void DisableEquipment(bool weapon = true, bool armor = true)
        {
            if (weapon)
            {
                _playerBody.ToolGameObject.SetActive(false);
            }

            if (!armor)
            {
                return;
            }

            if (_playerBody.PumpkinHead.Obj.activeSelf)
            {
                PutOnHeadItem(false, _lastHeadItem);
            }

            foreach (var pair in _playerBody.ArmorModels)
            {
                var armorModels = pair.Value;

                foreach (var armorModel in armorModels)
                {
                    armorModel.Obj.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Removal passes null to the body. Putting an item on builds its mesh from the item set
        /// using the item's metadata and colour, and records the item for later removal.
        /// </summary>
        private void PutOnHeadItem(bool isPutOn, pItem armor)
        {
            if (!isPutOn)
            {
                _playerBody.PutOnItemHead(false, null);
            }
            else
            {
                var item = _itemSet[armor.type];
                var armorMeshData = item.BuildTool(_itemBuilder, (short) armor.metadata, armor.rgb);
                _playerBody.PutOnItemHead(true, armorMeshData);
                _lastHeadItem = armor;
            }
        }

        /// <summary>
        /// Rebuilds the armor before the weapon and the item. ShowItem returns early for tool types
        /// and ShowWeapon only acts on them, so at most one of them draws the hand.
        /// </summary>
        private void EnableEquipment()
        {
            WearArmor(true);
            ShowWeapon();
            ShowItem();
        }

        /// <summary>
        /// The slot index is cast to an armor type. The two literal head-item types go to the head
        /// model and raise the nickname. Type 0 empties the slot, and only the helmet slot also
        /// drops the head item and lowers the nickname. Any other item sets the slot's texture and
        /// colour.
        /// </summary>
        private void ChangeArmor(int slot, pItem armor, bool renderersEnabled)
        {
            var uv = Rect.zero;
            var slotEnabled = false;
            Color32 col = Color.white;
            // Every branch ends by updating all models for this type. slotEnabled stays false
            // except in the last branch, so models in the first two branches are hidden.
            var type = (ArmorType) slot;

            if (armor.type == 86 || armor.type == 397)
            {
                PutOnHeadItem(renderersEnabled, armor);
                _nickName.transform.localPosition =
                    new Vector3(_nickName.transform.localPosition.x, _initialNickNamePosition + 0.2f, _nickName.transform.localPosition.z);
            }
            else if (armor.type == 0)
            {
                if (type == ArmorType.Helmet)
                {
                    PutOnHeadItem(false, _lastHeadItem);
                    _nickName.transform.localPosition = new Vector3(_nickName.transform.localPosition.x, _initialNickNamePosition,
                        _nickName.transform.localPosition.z);
                }
            }
            else
            {
                slotEnabled = renderersEnabled;
                var item = _itemSet[armor.type] as ItemArmor;
                // An id that is not an ItemArmor falls back to the Unknown material texture and
                // keeps the slot-derived type.
                if (item == null)
                {
                    uv = _atlasResources.GetToolArmorTextureRect(ArmorMaterial.ArmorMaterialType.Unknown.ToString());
                }
                else
                {
                    var col32 = item.ConvertColor(armor.rgb);
                    // A converted colour of 0 leaves the tint white.
                    if (col32 != 0)
                    {
                        col = BlockColors.ExtractColor(col32);
                    }

                    uv = _atlasResources.GetToolArmorTextureRect(item.Material.Type.ToString());
                    // The item's own armor type overrides the slot index, so the models chosen
                    // below follow the item rather than the slot.
                    type = item.Type;
                }

                if (type == ArmorType.Helmet)
                {
                    PutOnHeadItem(false, _lastHeadItem);
                    _nickName.transform.localPosition =
                        new Vector3(_nickName.transform.localPosition.x, _initialNickNamePosition + 0.2f, _nickName.transform.localPosition.z);
                }
            }

            // ArmorModels has to contain this type as a key; every model under it gets the same
            // visibility, texture rect and colour.
            var armorModels = _playerBody.ArmorModels[type];
            for (var i = 0; i < armorModels.Length; i++)
            {
                armorModels[i].Obj.SetActive(slotEnabled);
                armorModels[i].SetMaterial(uv);
                armorModels[i].CurrentColor = col;
                armorModels[i].SetColor(col);
            }
        }

        /// <summary>
        /// Reapplies the stored body tint to the pumpkin and armor models, but only while some
        /// armor slot is filled.
        /// </summary>
        private void InitArmorLight()
        {
            if (!_armored)
            {
                return;
            }

            _playerBody.PumpkinHead.SetColor(_lastColorModelRenderer);

            foreach (var pair in _playerBody.ArmorModels)
            {
                foreach (var armorModel in pair.Value)
                {
                    armorModel.SetColor(_lastColorModelRenderer);
                }
            }
        }

        private void InitItemLight()
        {
            _playerBody.ToolRenderer.material.color = _lastColorModelRenderer;
        }

        private void RemoveItem()
        {
            DisableEquipment(true, false);
            _currentToolType = ToolType.None;
        }

        /// <summary>
        /// Returns for an empty hand or for a tool type, which ShowWeapon draws. An id missing from
        /// the item set is logged and leaves the hand as it was.
        /// </summary>
        private void ShowItem()
        {
            if (Enemy.CurrentItem.type <= 0 || ToolCollection.Types.ContainsKey(Enemy.CurrentItem.type))
            {
                return;
            }

            var item = _itemSet[Enemy.CurrentItem.type];
            if (item == null)
            {
                SLogger.LogError(SLogger.LogComponents.Blocks,
                    $"[EnemyView.ShowItem]Item with id: {Enemy.CurrentItem.type} not found in ItemSet!!!");

                return;
            }

            var itemMeshData = item.BuildTool(_itemBuilder, (short) Enemy.CurrentItem.metadata, item.ConvertColor(Enemy.CurrentItem.rgb));

            // Meshes created with new Mesh are not reclaimed by the garbage collector, so the
            // previous one is destroyed before it is replaced.
            if (_itemMesh != null)
            {
                UnityEngine.Object.Destroy(_itemMesh);
            }

            var mesh = new Mesh();
            _itemMesh = mesh;
            itemMeshData.ToMesh(mesh, _playerBody.ToolRenderer);
            _playerBody.ToolFilter.sharedMesh = mesh;

            _playerBody.ToolGameObject.SetActive(true);

            // Flat items are held larger (scale 0.4), turned edge-on and pushed 0.1 forward. Other
            // block types sit at the origin at scale 0.2 with a slight turn.
            _playerBody.ToolGameObject.transform.localRotation = item.BlockType != BlockType.Flat
                ? Quaternion.Euler(0, -15, 0)
                : Quaternion.Euler(0, -90, -45);
            _playerBody.ToolGameObject.transform.localPosition = item.BlockType != BlockType.Flat ? Vector3.zero : new Vector3(0, 0, 0.1f);
            _playerBody.ToolGameObject.transform.localScale = item.BlockType != BlockType.Flat ? Vector3.one * 0.2f : Vector3.one * 0.4f;
            InitItemLight();
        }

        /// <summary>
        /// Toggles only the body object, yet rebuilds equipment in both cases. The blob-shadow
        /// condition tracks the state, so a hidden body also hides its shadow.
        /// </summary>
        public void EnableRenderer(bool state)
        {
            _playerBody.BodyRenderer.gameObject.SetActive(state);
            EnableEquipment();

            if (state)
            {
                CurrentBlobShadowVisibilityConditions |= BlobShadowVisibilityConditions.NotInvisibilityEffect;
            }
            else
            {
                CurrentBlobShadowVisibilityConditions &= ~BlobShadowVisibilityConditions.NotInvisibilityEffect;
            }
        }

        /// <summary>
        /// Any running effect is stopped first. Writing startColor through the main module changes
        /// the particle system itself, because that module is a view onto it.
        /// </summary>
        public void PlayStatusEffectWithColor(Color color)
        {
            StopStatusEffect();
            var mainModule = _playerBody.StatusEffect.main;
            mainModule.startColor = color;
            _playerBody.StatusEffect.gameObject.SetActive(true);
        }

        public void StopStatusEffect()
        {
            _playerBody.StatusEffect.gameObject.SetActive(false);
        }

        /// <summary>
        /// Each material is checked for the property first, so a material without the outline
        /// shader is skipped instead of being written.
        /// </summary>
        private void SetOutlineWidth(float size)
        {
            if (_playerBody.BodyRenderer.material.HasProperty(OutlineWidth))
            {
                _playerBody.BodyRenderer.material.SetFloat(OutlineWidth, size);
            }

            if (_playerBody.PumpkinHead.Material.HasProperty(OutlineWidth))
            {
                _playerBody.PumpkinHead.Material.SetFloat(OutlineWidth, size);
            }

            foreach (var pair in _playerBody.ArmorModels)
            {
                foreach (var armorModel in pair.Value)
                {
                    if (armorModel.Material.HasProperty(OutlineWidth))
                    {
                        armorModel.Material.SetFloat(OutlineWidth, size);
                    }
                }
            }
        }

        private void SetOutlineColor(Color color)
        {
            if (_playerBody.BodyRenderer.material.HasProperty(OutlineColor))
            {
                _playerBody.BodyRenderer.material.SetColor(OutlineColor, color);
            }

            if (_playerBody.PumpkinHead.Material.HasProperty(OutlineColor))
            {
                _playerBody.PumpkinHead.Material.SetColor(OutlineColor, color);
            }

            foreach (var pair in _playerBody.ArmorModels)
            {
                foreach (var armorModel in pair.Value)
                {
                    if (armorModel.Material.HasProperty(OutlineColor))
                    {
                        armorModel.Material.SetColor(OutlineColor, color);
                    }
                }
            }
        }

        /// <summary>
        /// Adds or clears one flag and shows the label only when all three are present. For
        /// example, after Init (NotTooClose) and a visible callback (InCameraFrustrum), the label
        /// stays hidden until NotInFog is also set.
        /// </summary>
        public void SetNickNameTextVisible(NicknameVisibilityConditions visibilityCondition, bool isVisible)
        {
            if (isVisible)
            {
                CurrentNicknameVisibilityConditions |= visibilityCondition;
            }
            else
            {
                CurrentNicknameVisibilityConditions &= ~visibilityCondition;
            }

            _nickName.enabled = CurrentNicknameVisibilityConditions == AllNicknameVisibilityConditions;
        }

        /// <summary>
        /// Always hides the current tool first. With a tool type set, it draws the factory mesh for
        /// that type with the tool-armor atlas material, cropped to the item's rect by texture
        /// offset and scale, at an identity local transform.
        /// </summary>
        private void ShowWeapon()
        {
            DisableEquipment(true, false);

            if (!_currentToolType.Equals(ToolType.None))
            {
                var item = _itemSet[Enemy.CurrentItem.type] as ItemTool;
                // An id that is not an ItemTool is logged, and the hand stays empty because the
                // tool object was already hidden.
                if (item == null)
                {
                    SLogger.LogError(SLogger.LogComponents.Blocks,
                        $"[EnemyView.ShowWeapon]Item with id: {Enemy.CurrentItem.type} not found in ItemSet!!!");

                    return;
                }

                _playerBody.ToolGameObject.SetActive(true);

                var uvWeapon = _atlasResources.GetToolArmorTextureRect(item.TextureName);
                _playerBody.ToolFilter.mesh = _toolModelFactory[_currentToolType];

                // Collapses multi-material renderers, left from built item meshes, to a single
                // slot before the atlas material is assigned.
                if (_playerBody.ToolRenderer.materials.Length > 1)
                {
                    _playerBody.ToolRenderer.materials = new Material[1];
                }

                _playerBody.ToolRenderer.material = _atlasResources.ToolArmorAtlas.Material;

                _playerBody.ToolRenderer.material.mainTextureOffset = new Vector2(uvWeapon.xMin, uvWeapon.yMin);
                _playerBody.ToolRenderer.material.mainTextureScale = new Vector2(uvWeapon.width, uvWeapon.height);

                _playerBody.ToolGameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
                _playerBody.ToolGameObject.transform.localPosition = Vector3.zero;
                _playerBody.ToolGameObject.transform.localScale = Vector3.one;

                InitItemLight();
            }
        }

        /// <summary>
        /// Clears the digging, aiming and moving flags and then jumps to the idle loop. Each step
        /// returns early if the animator is inactive.
        /// </summary>
        private void StopAllAnimation()
        {
            StopDigAnimation();
            StopAimingAnimation();
            StopWalkAnimation();
            StopAnimation();
        }

        private void StopAnimation()
        {
            if (!_playerBody.Animator.isActiveAndEnabled)
            {
                return;
            }

            _playerBody.Animator.Play(_loopIdle);
        }

        private void PlayEatAnimation()
        {
            if (!_playerBody.Animator.isActiveAndEnabled)
            {
                return;
            }

            _playerBody.Animator.Play(_eat);
        }

        private void StopDigAnimation()
        {
            if (!_playerBody.Animator.isActiveAndEnabled)
            {
                return;
            }

            _playerBody.Animator.SetBool(_isDigging, false);
        }

        /// <summary>
        /// Raising the aiming flag also swaps in the first bow stage mesh.
        /// UnityEventServiceOnUpdate advances the later stages.
        /// </summary>
        private void StartAimingAnimation()
        {
            if (!_playerBody.Animator.isActiveAndEnabled)
            {
                return;
            }

            _playerBody.Animator.SetBool(_isAiming, true);
            _currentToolType = ToolType.BowStepOne;
            _playerBody.ToolFilter.mesh = _toolModelFactory[_currentToolType];
        }

        /// <summary>
        /// The aiming flag is always cleared. Only with the bow in hand is the plain bow mesh
        /// restored and the audio source stopped.
        /// </summary>
        private void StopAimingAnimation()
        {
            if (!_playerBody.Animator.isActiveAndEnabled)
            {
                return;
            }

            _playerBody.Animator.SetBool(_isAiming, false);

            if (!IsBowInHand)
            {
                return;
            }

            _currentToolType = ToolType.Bow;
            _playerBody.ToolFilter.mesh = _toolModelFactory[_currentToolType];

            AudioSource.Stop();
        }

        /// <summary>
        /// A null list leaves the armor unchanged. _armored is computed before the slots are
        /// rebuilt, so InitArmorLight at the end uses the new value.
        /// </summary>
        private void WearArmor(bool renderersEnabled)
        {
            if (_armor == null)
            {
                return;
            }

            _armored = _armor[0].item.type != 0 || _armor[1].item.type != 0 || _armor[2].item.type != 0 || _armor[3].item.type != 0;

            ChangeArmor(0, _armor[0].item, renderersEnabled);
            ChangeArmor(1, _armor[1].item, renderersEnabled);
            ChangeArmor(2, _armor[2].item, renderersEnabled);
            ChangeArmor(3, _armor[3].item, renderersEnabled);

            InitArmorLight();
        }

        private void OnEnableStateChanged()
        {
            EnableStateChanged?.Invoke(Enabled);
        }
    }
}
