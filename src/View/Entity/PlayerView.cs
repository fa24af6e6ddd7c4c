/*
 * Connects a player's model, movement, entity, camera view and animation view, and re-raises their
 * events as its own. A subclass must assign PlayerCameraView, PlayerRendererView and Body before
 * Initialize, because the constructor leaves them unset. Initialize hooks up the event handlers
 * only once, guarded by IsSubscribed. ResetSubscription or Release undoes that hookup. Camera work
 * is deferred: movement and settings only raise a dirty flag, and the next LateUpdate applies it
 * and copies the camera rotation into the model. _dieAnimationStarted gates most animation and
 * enable calls from StartDieAnimation until RestoreCameraPosition.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Planet.Tools.Extensions;
using UnityEngine;
using Planet.Controller.Environment;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Model.Entity;
using Planet.Model.Map.Block;
using Planet.Model.Map.Item;
using Planet.Model.StatusEffects;
using Planet.Tools.Map;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;

namespace Planet.View.Entity
{
    /// <summary>
    /// Abstract base for a player's view; a derived class supplies the camera view, the animation
    /// view, Body and the skin handling.
    /// </summary>
    public abstract class PlayerView : IPlayerView, IReleasable
    {
        #region Events

        public event Action AnimationBlockHit;
        public event Action<Vector3> CameraPositionChange;
        public event Action Jumped;
        public event Action Grounded;
        public event Action<BlockData> PlayStepSound;
        public event Action<Vector3, float, float, long, bool, bool?, protocol.pMovementType?> TransformChanged;
        public event Action<float> ShootWithBow;
        public event Action<bool> ApplicationFocus;

        #endregion

        #region Fields

        private readonly IGenericFactory<IPlayerDeath> _playerDeathFactory;
        private IPlayerEntity _playerEntity;
        private IPlayerMove _playerMove;
        private readonly IUnityEventService _unityEventService;

        /// <summary>
        /// Kept here so it survives before PlayerDeath exists; it is copied into PlayerDeath when
        /// StartDieAnimation creates it.
        /// </summary>
        private Vector3i _killerPosition;
        /// <summary>
        /// Set only by StartDieAnimation and cleared only by RestoreCameraPosition. While it is
        /// true, the Enabled setter, UpdateSkin, SetHandItemVisible and most animation starters
        /// return without doing anything.
        /// </summary>
        private bool _dieAnimationStarted;
        /// <summary>
        /// Dirty flag raised by UpdateCamera and consumed by the next qualifying LateUpdate, so
        /// several changes in one frame cause a single camera update.
        /// </summary>
        private bool _isNeedUpdateCamera;
        /// <summary>
        /// True while the field-of-view tween runs, so ZoomCamera does not write fieldOfView at the
        /// same time.
        /// </summary>
        private bool _isTweeningFieldOfView;
        private bool _isRespawning;
        /// <summary>
        /// Base value for the bow zoom. ZoomCamera interpolates from this value down to 10 degrees
        /// below it.
        /// </summary>
        private float _lastFieldOfView;
        /// <summary>
        /// Zoom direction. BowAnimation sets it to true; CancelShooting and Initialize set it to
        /// false.
        /// </summary>
        private bool _cameraZoomIn;
        /// <summary>
        /// Zoom progress between 0 and 1, advanced once per Update by ZoomCamera.
        /// </summary>
        private float _zoomRatio;

        protected readonly Model.Entity.IPlayer Player;
        protected bool IsSubscribed;
        protected IPlayerCameraView PlayerCameraView;
        /// <summary>
        /// Created lazily by StartDieAnimation and reused for later deaths; RestoreCameraPosition
        /// resets it.
        /// </summary>
        protected IPlayerDeath PlayerDeath;
        protected IAnimationView PlayerRendererView;

        #endregion

        #region Properties

        public ItemStack ItemStack
        {
            get
            {
                return PlayerRendererView.ItemStack;
            }
        }

        public PlayerViewMode PlayerCameraMode
        {
            get
            {
                return PlayerCameraView.ViewMode;
            }
        }

        public AudioListener AudioListener
        {
            get
            {
                return _playerEntity.AudioListener;
            }
        }

        public Vector3i KillerPosition
        {
            get
            {
                return _killerPosition;
            }

            // The value is also forwarded to an existing death animation, so the killer position
            // stays current during a death.
            set
            {
                _killerPosition = value;
                if (PlayerDeath != null)
                {
                    PlayerDeath.KillerPosition = value;
                }
            }
        }

        public Vector3 ServerPosition
        {
            get
            {
                return _playerMove.LastCenterPosition;
            }
        }

        public bool Invisibility
        {
            get
            {
                return PlayerRendererView.Invisibility;
            }

            // UpdateSkin applies the new value, except while the die animation runs.
            set
            {
                PlayerRendererView.Invisibility = value;
                UpdateSkin();
            }
        }

        public ToolType CurrentToolType { get; private set; }
        public ITransform Camera { get; private set; }

        public bool Enabled
        {
            get
            {
                return Player.Enabled;
            }

            // Ignored while dying, so StartDieAnimation must set it before it raises the flag.
            // While respawning, only the model is toggled and the renderer keeps its state.
            set
            {
                if (_dieAnimationStarted)
                {
                    return;
                }

                Player.Enabled = value;
                if (!_isRespawning)
                {
                    PlayerRendererView.Enabled = value;
                }
            }
        }

        public ITransform Head { get; protected set; }
        public ITransform Body { get; protected set; }

        public bool Respawning
        {
            get
            {
                return _isRespawning;
            }

            // _isRespawning is assigned before Enabled so the Enabled setter sees the new state.
            // Starting a respawn disables the model but leaves the renderer alone; ending it
            // enables both and forces a position check.
            set
            {
                _isRespawning = value;
                Enabled = !value;
                if (!_isRespawning)
                    _playerMove.CheckPositionChange(true);
            }
        }

        public bool IsFreeHand
        {
            get
            {
                return PlayerRendererView.ItemStack == null;
            }
        }

        public bool IsCameraAnimated
        {
            // Always reports false when the player is dead, whatever the camera view holds.
            get 
            {
                return Player.IsAlive && PlayerCameraView.IsCameraAnimated;
            }
            set
            {
                PlayerCameraView.IsCameraAnimated = value;
            }
        }

        public Transform ToolEndPoint
        {
            get
            {
                return PlayerRendererView.ToolEndPoint;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Wraps the entity's head and camera objects as transforms and gives the head to the
        /// model. The camera view, animation view and Body are left for the subclass.
        /// </summary>
        protected PlayerView(Model.Entity.IPlayer player, IPlayerEntity playerEntity, IPlayerMove playerMove,
            IUnityEventService unityEventService, IGenericFactory<IPlayerDeath> playerDeathFactory)
        {

            _playerDeathFactory = playerDeathFactory;
            _playerEntity = playerEntity;
            Head = new UnityTransform(_playerEntity.Head.gameObject); 
            Camera = new UnityTransform(_playerEntity.CameraObj);
            _playerMove = playerMove;
            _unityEventService = unityEventService;
            Player = player;
            Player.InitializeHeadTransform(Head);
            CurrentToolType = ToolType.None;
        }

        #endregion

        #region Methods

        public bool IsPlayingBowAnimation
        {
            get 
            {
                return PlayerRendererView.IsPlayingBowAnimation;
            }
        }

        /// <summary>
        /// Starts the zoom-in that UnityEventServiceOnUpdate ramps each frame. It also stops the
        /// walking camera motion and the camera position tween so they do not fight the aim.
        /// </summary>
        public void BowAnimation()
        {
            PlayerCameraView.IsBowShooting = true;
            PlayerRendererView.BowAnimation();

            _cameraZoomIn = true;
            IsCameraAnimated = false;
            _playerEntity.TweenPositionCamera.enabled = false;
        }

        /// <summary>
        /// Only a held item with id 346 changes CurrentToolType, depending on active. Any other
        /// item, or no item, is re-sent to the renderer with the current tool type.
        /// </summary>
        public void CastHook(bool active, bool playAnimation)
        {
            if (ItemStack != null && ItemStack.Item.Id == 346)
            {
                CurrentToolType = active ? ToolType.BowWithArrow : ToolType.Bow;
            }

            PlayerRendererView.SetItem(ItemStack, CurrentToolType);
            if (playAnimation)
            {
                PlayerRendererView.DigAnimation(true);
            }
        }

        public void TryToLaunchArrow()
        {
            PlayerRendererView.TryToLaunchArrow();
        }

        /// <summary>
        /// Like the other animation starters, this does nothing once the die animation has begun.
        /// </summary>
        public void BuildAnimation(bool once)
        {
            if (_dieAnimationStarted)
            {
                return;
            }

            PlayerRendererView.BuildAnimation(once);
        }

        public void DigAnimation(bool once)
        {
            if (_dieAnimationStarted)
            {
                return;
            }

            PlayerRendererView.DigAnimation(once);
        }

        public void EatingStart()
        {
            if (_dieAnimationStarted)
            {
                return;
            }

            PlayerRendererView.EatAnimation();
        }

        public void EatingStop()
        {
            PlayerRendererView.StopEatAnimation();
        }

        /// <summary>
        /// Handlers are attached only on the first call, or after ResetSubscription, so repeated
        /// calls do not double-subscribe. The remaining setup runs on every call. The camera view
        /// is initialised before the environment follows the camera, and Enabled = true has no
        /// effect if a die animation is still running.
        /// </summary>
        public virtual void Initialize(IEnvironmentController environmentController, GameType gameType)
        {
            if (!IsSubscribed)
            {
                IsSubscribed = true;

                _playerEntity.Destroy += OnDestroy;
                _playerEntity.Grounded += PlayerEntityOnGrounded;
                _playerMove.Jumped += OnJumped;
                _playerMove.PlayStepSound += OnPlayStepSound;
                _playerMove.MoveEntity += PlayerMoveOnMoveEntity;
                _playerMove.TransformChanged += OnTransformChanged;

                _unityEventService.LateUpdate += UnityEventServiceOnLateUpdate;
                _unityEventService.Update += UnityEventServiceOnUpdate;
                _unityEventService.ApplicationFocus += UnityEventServiceOnApplicationFocus;

                Player.Damaged += _playerMove.PlayerOnDamaged;

                PlayerRendererView.AnimationHitTargetBlock += PlayerHandViewOnAnimationHitTargetBlock;
                PlayerRendererView.ShootWithBow += PlayerHandViewOnShootWithBow;

            }

            PlayerCameraView.Init(_playerEntity.Camera, Camera, Body, _playerEntity.TweenPositionCamera, _playerEntity.TweenRotationCamera, gameType);
            environmentController.SetFollowCamera(Camera);

            PlayerRendererView.Init(environmentController);

            KillerPosition = Vector3i.Zero;

            _playerMove.Initialize(Head, Camera, Body);

            Enabled = true;
            _cameraZoomIn = false;

            ResetCamera();

            Look(Player.Rotation);
        }

        /// <summary>
        /// Handlers such as this one only re-raise the source event when it has subscribers.
        /// </summary>
        private void PlayerEntityOnGrounded()
        {
            if(Grounded!=null)
                Grounded();
        }

        public void PlayBubblesParticle()
        {
            PlayerRendererView.PlayBubblesParticle();
        }

        /// <summary>
        /// Mirrors the subscriptions in Initialize exactly. Clearing IsSubscribed lets a later
        /// Initialize attach them again.
        /// </summary>
        public virtual void ResetSubscription()
        {
            if (IsSubscribed)
            {
                IsSubscribed = false;
                _playerEntity.Destroy -= OnDestroy;
                _playerEntity.Grounded -= PlayerEntityOnGrounded;
                _playerMove.Jumped -= OnJumped;
                _playerMove.PlayStepSound -= OnPlayStepSound;
                _playerMove.MoveEntity -= PlayerMoveOnMoveEntity;
                _playerMove.TransformChanged -= OnTransformChanged;

                _unityEventService.LateUpdate -= UnityEventServiceOnLateUpdate;
                _unityEventService.Update -= UnityEventServiceOnUpdate;
                _unityEventService.ApplicationFocus -= UnityEventServiceOnApplicationFocus;

                Player.Damaged -= _playerMove.PlayerOnDamaged;

                PlayerRendererView.AnimationHitTargetBlock -= PlayerHandViewOnAnimationHitTargetBlock;
                PlayerRendererView.ShootWithBow -= PlayerHandViewOnShootWithBow;
            }
        }

        public void ResetEffects()
        {
            SetBurningParticle(false);
            StopStatusEffect();
            StopBubblesParticle();
        }

        public void SetBurningParticle(bool isburning)
        {
            PlayerRendererView.SetBurningParticle(isburning);
        }

        /// <summary>
        /// The new distance takes effect on the next LateUpdate through the dirty flag.
        /// </summary>
        public void SetThirdCameraDistance(int value)
        {
            PlayerCameraView.SetThirdCameraDistance(value);
            UpdateCamera();
        }

        /// <summary>
        /// Zooming out runs five times faster than zooming in; see ZoomCamera.
        /// </summary>
        public void CancelShooting()
        {
            PlayerCameraView.IsBowShooting = false;
            PlayerRendererView.StopBowAnimation();

            _cameraZoomIn = false;
        }

        public void StopBubblesParticle()
        {
            PlayerRendererView.StopBubblesParticle();
        }

        public void StopDigAnimation()
        {
            if (_dieAnimationStarted)
            {
                return;
            }

            PlayerRendererView.StopDigAnimation();
        }

        protected void OnCameraPositionChanged()
        {
            if (CameraPositionChange != null)
                CameraPositionChange(Camera.Position);
        }

        /// <summary>
        /// Raised by the entity's Destroy event. It unsubscribes everything before removing the
        /// movement component.
        /// </summary>
        protected void OnDestroy()
        {
            ResetSubscription();
            _playerMove.Remove();
        }

        private void OnJumped()
        {
            if(Jumped != null)
                Jumped();
        }

        private void OnPlayStepSound(BlockData blockData)
        {
            if(PlayStepSound != null)
                PlayStepSound(blockData);
        }

        private void OnTransformChanged(Vector3 at, float yaw, float pitch, long movedAtTime, bool changedBlock, bool? isLanding, protocol.pMovementType? movementType)
        {
            if(TransformChanged != null)
                TransformChanged(at,yaw,pitch,movedAtTime,changedBlock,isLanding,movementType);
        }

        /// <summary>
        /// Marks the camera dirty before moving, so the LateUpdate of the same frame follows the
        /// new position.
        /// </summary>
        private void PlayerMoveOnMoveEntity(float motionX, float motionY, float motionZ)
        {
            UpdateCamera();
            _playerEntity.MoveEntity(motionX, motionY, motionZ);
        }

        /// <summary>
        /// If the player is disabled or the camera is missing, the flag stays raised and the update
        /// waits for a later frame. The camera rotation is stored in the model before the camera
        /// view updates, and listeners are then given the new camera position.
        /// </summary>
        private void UnityEventServiceOnLateUpdate()
        {
            if (!Player.Enabled || Camera == null || !_isNeedUpdateCamera)
            {
                return;
            }

            _isNeedUpdateCamera = false;

            Player.Rotation = Camera.Rotation;
            PlayerCameraView.Update();
            OnCameraPositionChanged();
        }

        /// <summary>
        /// Runs the bow zoom once per frame while the player is enabled.
        /// </summary>
        public void UnityEventServiceOnUpdate()
        {
            if (!Player.Enabled)
            {
                return;
            }

            ZoomCamera();
        }

        private void UnityEventServiceOnApplicationFocus(bool state)
        {
            if(ApplicationFocus != null)
                ApplicationFocus(state);
        }

        private void PlayerHandViewOnAnimationHitTargetBlock()
        {
            if(AnimationBlockHit != null)
                AnimationBlockHit();
        }

        /// <summary>
        /// Strength is raised to at least 0.1. For example, 0.05 is sent as 0.1 and 0.6 is sent
        /// unchanged.
        /// </summary>
        private void PlayerHandViewOnShootWithBow(float strength)
        {
            if (ShootWithBow != null)
                ShootWithBow(strength > 0.1f ? strength : 0.1f);
        }

        private void ResetCamera()
        {
            PlayerCameraView.Reset();
        }

        public bool CanInteract(Vector3 position)
        {
            return PlayerCameraView.CanInteract(position);
        }

        #endregion

        #region IPlayerView Methods

        public abstract void SetPlayerModelSkin(Texture texture);

        /// <summary>
        /// Writes the position to the model, to the entity and to its NextPosition, so all three
        /// agree.
        /// </summary>
        public void SetPosition(Vector3 value)
        {
            Player.Position = value;
            _playerEntity.SetPosition(value);
            _playerEntity.NextPosition = value;
        }

        public void Look(Quaternion rotation)
        {
            PlayerCameraView.Look(rotation);
        }

        /// <summary>
        /// The only place that clears _dieAnimationStarted. It puts Body back at its local origin
        /// and resets the death animation before resetting the camera.
        /// </summary>
        public void RestoreCameraPosition(Vector3 eyeOffset)
        {
            Body.LocalRotation = Quaternion.identity;
            Body.LocalPosition = Vector3.zero;

            if (PlayerDeath != null)
            {
                PlayerDeath.Reset();
            }
            _dieAnimationStarted = false;

            ResetCamera();
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return PlayerCameraView.GetRayFromHead(position);
        }

        public float InteractionLength
        {
            get
            {
                return PlayerCameraView.InteractionLength;
            }
        }

        public float HighlightSize
        {
            get
            {
                return PlayerCameraView.HighlightSize;
            }
        }

        /// <summary>
        /// A stack equal to the held one (IsItemEqual with true) is skipped unless force is set.
        /// For a tool id, CurrentToolType changes only when nothing is held or the held item
        /// differs under IsItemEqual(false); toolType None means the ToolCollection entry is used.
        /// Non-tool ids and null set None.
        /// </summary>
        public void SetCurrentItem(ItemStack itemStack, ToolType toolType, bool force = false)
        {
            if (itemStack != null)
            {
                if (ItemStack != null && ItemStack.IsItemEqual(itemStack, true) && !force)
                {
                    return;
                }

                var itemId = itemStack.Item.Id;
                if (ToolCollection.Types.ContainsKey(itemId))
                {
                    if (ItemStack == null || !ItemStack.IsItemEqual(itemStack, false))
                    {
                        CurrentToolType = toolType == ToolType.None ? ToolCollection.Types[itemId] : toolType;
                    }
                }
                else
                {
                    CurrentToolType = ToolType.None;
                }
            }
            else
            {
                CurrentToolType = ToolType.None;
            }

            PlayerRendererView.SetItem(itemStack, CurrentToolType);
        }

        public virtual void UpdateArmor(ItemStack[] armors)
        {
            PlayerRendererView.ChangeArmor(armors);
        }

        public void SetFarClip(float fogDistance)
        {
            _playerEntity.Camera.farClipPlane = fogDistance;
        }

        /// <summary>
        /// The immediate path clamps to 30..110. The tween path runs for 0.1 seconds and sets the
        /// exact value when it completes. In both paths _lastFieldOfView records the requested
        /// value as the zoom base.
        /// </summary>
        public void SetFieldOfView(int value, bool immediate)
        {
            if (immediate)
            {
                _playerEntity.Camera.fieldOfView = Mathf.Clamp(value, 30, 110);
            }
            else
            {
                _isTweeningFieldOfView = true;
                DOTween.To(() => _playerEntity.Camera.fieldOfView, x => _playerEntity.Camera.fieldOfView = x, value,
                    0.1f).SetEase((Ease.InSine)).OnComplete(() =>
                {
                    _playerEntity.Camera.fieldOfView = value;
                    _isTweeningFieldOfView = false;
                });
            }
            
            _lastFieldOfView = value;
        }

        public virtual void SetLight(Color32 lightColor)
        {
            PlayerRendererView.ChangeLightLevel(lightColor);
        }

        public void StopDieAnimation()
        {
            if (PlayerDeath != null)
            {
                PlayerDeath.StopDieAnimation();
            }
        }

        /// <summary>
        /// Invisibility and Enabled are changed before the flag is raised, because UpdateSkin and
        /// the Enabled setter ignore calls once it is set. The death object and its killer position
        /// are made only on the first death.
        /// </summary>
        public virtual void StartDieAnimation()
        {
            if (_dieAnimationStarted)
            {
                return;
            }

            Invisibility = false;
            Enabled = false;

            _dieAnimationStarted = true;

            if (PlayerDeath == null)
            {
                PlayerDeath = _playerDeathFactory.Create();
                PlayerDeath.KillerPosition = _killerPosition;
            }
        }

        public void TwitchCamera()
        {
            if (_dieAnimationStarted)
            {
                return;
            }

            PlayerCameraView.TwitchCamera();
        }

        /// <summary>
        /// Each frame zooming in adds 0.015 to the ratio, and zooming out subtracts 0.075, clamped
        /// to 0..1. That means about 67 frames to zoom in fully and 14 to zoom out. With a base of
        /// 70 and a ratio of 0.5, the field of view is 65, never below 30.
        /// </summary>
        public void ZoomCamera()
        {
            if (!Player.IsAlive || _isTweeningFieldOfView)
                return;

            _zoomRatio = Mathf.Clamp01(_zoomRatio + 0.015f * (_cameraZoomIn ? 1 : -5));
            _playerEntity.Camera.fieldOfView = Mathf.Max(30, Mathf.Lerp(_lastFieldOfView, _lastFieldOfView - 10, _zoomRatio));
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            return _playerEntity.Camera.ViewportPointToRay(position);
        }

        /// <summary>
        /// While dying, walking may still be stopped but not started. The camera moves with walking
        /// only when the player is not sneaking or drawing a bow. Stopping while the model is
        /// digging restarts the dig animation with once set to false.
        /// </summary>
        public virtual void WalkAnimation(bool state, bool isSneaking = false)
        {
            if (_dieAnimationStarted && state)
            {
                return;
            }

            PlayerRendererView.WalkAnimation(state, isSneaking);
            if (PlayerCameraView.IsInit)
            {
                PlayerCameraView.IsCameraAnimated = state && !isSneaking && !IsPlayingBowAnimation;
            }

            if (!state && Player.IsDigging)
            {
                DigAnimation(false);
            }
        }

        public void UpdateWalkAnimDirection(bool isMoveBackward = false)
        {
            PlayerRendererView.UpdateWalkAnimDirection(isMoveBackward);
        }

       public void UpdateSkin()
        {
            if (!_dieAnimationStarted)
            {
                PlayerRendererView.UpdateSkin();
            }
        }

        /// <summary>
        /// Only raises the dirty flag. The actual update happens in the next LateUpdate where the
        /// player is enabled.
        /// </summary>
        public void UpdateCamera()
        {
            _isNeedUpdateCamera = true;
        }

        public void UpdateNauseaEffect(StatusEffect statusEffect)
        {
            _playerEntity.UpdateNauseaEffect(statusEffect);
        }

        public Color32 CalcPotionLiquidColor(IList<protocol.pStatusEffect> effects)
        {
            return _playerEntity.CalcPotionLiquidColor(effects);
        }

        public void HideParticles()
        {
            PlayerRendererView.HideParticles();
        }

        public void ShowParticles()
        {
            PlayerRendererView.ShowParticles();
        }

        public void PlayStatusEffectWithColor(Color color)
        {
            PlayerRendererView.PlayStatusEffectWithColor(color);
        }

        public void StopStatusEffect()
        {
            PlayerRendererView.StopStatusEffect();
        }

        public void AttackAnimation()
        {
            PlayerRendererView.AttackAnimation();
        }

        public void SwordAttackAnimation()
        {
            PlayerRendererView.SwordAttackAnimation();
        }

        /// <summary>
        /// Forces the movement component to treat the current position as changed.
        /// </summary>
        public void BlockWithPlayerChanged()
        {
            _playerMove.CheckPositionChange(true);
        }

        /// <summary>
        /// Only removes the event subscriptions; the components stay in place.
        /// </summary>
        public void Reset()
        {
            ResetSubscription();
        }

        #endregion

        #region IMonoBase Methods

        /// <summary>
        /// Clears this view's own event subscribers, then unsubscribes while the components are
        /// still referenced. It hands the components back for the caller to release and drops its
        /// references, so members that use them cannot be called afterwards.
        /// </summary>
        public virtual IList<IReleasable> Release()
        {
            AnimationBlockHit = null;
            ApplicationFocus = null;
            CameraPositionChange = null;
            Grounded = null;
            Jumped = null;
            PlayStepSound = null;
            ShootWithBow = null;
            TransformChanged = null;
            ResetSubscription();

            var removedComponents = new List<IReleasable>
            {
                PlayerRendererView,
                _playerEntity,
                PlayerCameraView,
                _playerMove
            };

            PlayerRendererView = null;
            _playerEntity = null;
            PlayerCameraView = null;
            _playerMove = null;

            return removedComponents;
        }

        #endregion

        /// <summary>
        /// Ignored during the die animation, which keeps the renderer state that death set.
        /// </summary>
        public void SetHandItemVisible(bool state)
        {
            if (!_dieAnimationStarted)
            {
                PlayerRendererView.Enabled = state;
            }
        }

        public void SetOptionsConditionForShadow(bool state)
        {
            PlayerRendererView.SetOptionsConditionForShadow(state);
        }
    }
}
