/*
 * Wraps one player model and a swappable player view, keeping the two in step and exposing the
 * player's state, input, animation, audio and lighting to the rest of the game. The constructor
 * wires model and tools-service events and builds the first view through SetCameraMode.
 * Initialize(GameType) creates the inventory controller and must run before anything that reads
 * InventoryController; Initialize(bool) then resets per-life state. Walking speed is the product
 * of four multipliers recomputed in UpdateSpeed, and events raised by the view are relayed outward
 * as this controller's own events. Release unhooks everything and hands the model back for
 * release.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Planet.Controller.Audio;
using Planet.Controller.Environment;
using Planet.Controller.Inventory;
using Planet.Enums;
using Planet.Enums.Environment;
using Planet.Enums.View;
using Planet.Model;
using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Data;
using Planet.Model.Map.Item;
using Planet.Model.Map.Item.Data;
using Planet.Model.Options;
using Planet.Model.StatusEffects;
using Planet.Service.Map;
using Planet.Service.Skin;
using Planet.Service.Tools;
using Planet.Tools;
using Planet.Tools.Map;
using Planet.View.Entity;
using protocol;
using UnityEngine;
using Uniject;
using Uniject.Interface;
using Ray = UnityEngine.Ray;

namespace Planet.Controller.Entity
{
    public class PlayerController : IPlayerController, IReleasable
    {
        /// <summary>
        /// Reference speed for MovementSpeed: setting MovementSpeed to 6.28 gives a multiplier of 1
        /// and 12.56 gives 2.
        /// </summary>
        private const float DeafultPlayerSpeed = 6.28f;
        private const float CreativeSpeedMultiplier = 2f;
        private const float DefaultSpeedMultiplier = 1f;
        /// <summary>
        /// Serves two uses: the factor that scales base dig speed in water in
        /// GetCurrentToolDigTime, and the tick count of the post-eating delay set in EatingStop.
        /// </summary>
        private const int DigTimeScalePenalty = 5;

        /// <summary>
        /// Holds the last list passed to UpdateStatusEffectParticle, so a view recreated in
        /// SetCameraMode can replay the same particle colour.
        /// </summary>
        private List<pStatusEffect> _particleStatusEffects;

        private readonly IAudioController _audioController;
        private readonly IEnvironmentController _environmentController;
        private readonly IGenericFactory<IPlayerInventoryController> _inventoryControllerFactory;
        private readonly IGenericFactory<IPlayerView> _playerViewFactory;
        private readonly IOptions _options;
        private readonly IPlayer _player;
        /// <summary>
        /// Not readonly because SetCameraMode releases it and creates a new one when the camera
        /// mode changes; every event subscription must move with it.
        /// </summary>
        private IPlayerView _playerView;
        private readonly IRayBoxCollisionService _rayBoxCollisionService;
        private readonly IToolsService _toolsService;
        private readonly ISkinService _skinService;
        /// <summary>
        /// Null until Initialize(GameType) runs; most code reads it through the InventoryController
        /// property, which logs an error while it is still null.
        /// </summary>
        private IPlayerInventoryController _inventoryController;

        /// <summary>
        /// Feet and head block ids recorded in PlayerViewOnTransformChanged on a block change and
        /// compared in CheckBlockChangeOnPlayerPosition; Initialize resets both to 0.
        /// </summary>
        private int _lastLowerBlockWithPlayer;
        private int _lastUpperBlockWithPlayer;
        private GameType _gameType;
        /// <summary>
        /// Last light colour sent to the view. It is reapplied after armor updates, view swaps and
        /// Initialize, and returned in GetToolViewData.
        /// </summary>
        private Color32 _prevLightColor;
        /// <summary>
        /// MovementSpeed divided by DeafultPlayerSpeed; it stays 0 until MovementSpeed is first
        /// set.
        /// </summary>
        private float _movementSpeedMultiplier;

        private float _movementSpeed;
        /// <summary>
        /// Each of these three factors is 1 normally and 0.5 while drawing the bow, sneaking or
        /// eating; UpdateSpeed multiplies them together.
        /// </summary>
        private float _bowModifierForMovementSpeed = DefaultSpeedMultiplier;
        private float _sneakModifierForMovementSpeed = DefaultSpeedMultiplier;
        private float _eatingModifierMovementSpeed = DefaultSpeedMultiplier;
        private float _interactionDistanceSqr;
        private float _maxHitDistanceSqr;
        private bool _isBurning;
        /// <summary>
        /// Ticks left before eating is allowed again. ItemCanBeEaten requires it to be at or below
        /// zero, and TimeControllerOnTick counts it down.
        /// </summary>
        private int _eatDelay;
        /// <summary>
        /// Raw walking flag; the IsWalk property also requires the model to be alive.
        /// </summary>
        private bool _isWalk;

        public event Action<Vector3> CameraPositionChange;

        public int Absorption { get; set; }
        public float HitSpeed { get; set; }
        public long KillerId { get; set; }
        public bool IsBowReadyToFire { get; private set; }
        public pDamageType LethalDamageType { get; set; }
        public short BodyContactsData { get; set; }

        public Vector3i KillerPosition
        {
            get { return _playerView.KillerPosition; }
            set { _playerView.KillerPosition = value; }
        }

        public bool IsFoodPoisoned
        {
            get { return _player.IsFoodPoisoned; }
        }

        public List<StatusEffect> StatusEffectsList
        {
            get
            {
                // Copies the dictionary values, so sorting never touches the model's dictionary;
                // each read allocates a new list ordered by StatusEffect.CompareTo.
                var tmpList = _player.StatusEffects.Values.ToList();
                tmpList.Sort((a, b) => a.CompareTo(b));
                return tmpList;
            }
        }

        public float JumpVelocity
        {
            get { return _player.JumpVelocity; }
            set { _player.JumpVelocity = value; }
        }

        public int MinTicksBetweenHits { get; set; }

        public float MovementSpeed
        {
            get { return _movementSpeed; }
            set
            {
                _movementSpeed = value;
                // For example, 3.14 gives a multiplier of 0.5; UpdateSpeed then pushes the
                // combined value into the model.
                _movementSpeedMultiplier = value / DeafultPlayerSpeed;
                UpdateSpeed();
            }
        }

        private bool IsWalk
        {
            get { return _player.IsAlive && _isWalk; }
        }

        public bool Invisibility
        {
            get { return _playerView.Invisibility; }
            set { _playerView.Invisibility = value; }
        }

        public bool IsPoisoned
        {
            get { return _player.IsPoisoned; }
        }

        public event Action<int> EntityFalling;
        public event Action<int> HealthChanged;
        public event Action<float> ShootWithBow;

        public Vector3 ServerPosition
        {
            get { return _playerView.ServerPosition; }
        }

        public Vector2i ServerChunkPosition
        {
            // Converts the Unity-space server position to map block coordinates, then to the chunk
            // holding that block.
            get { return Chunk.ToChunkPosition(Vector3i.Unity2MapPosition(ServerPosition)); }
        }

        public List<pChunkPosition> SubscribeChunks { get; set; }

        public void UpdateArmor()
        {
            _playerView.UpdateArmor(InventoryController.Inventory.ArmorInventory);
            // Reapplies the stored light colour after the armor change so the view keeps the
            // current light level.
            _playerView.SetLight(_prevLightColor);
        }

        public void UpdateCamera()
        {
            _playerView.UpdateCamera();
        }

        public event Action<int[]> HotbarChanged;

        public bool InBattle
        {
            get { return _player.InBattle; }
            set { _player.InBattle = value; }
        }

        public event Action HitTargetBlock;

        public event Planet.View.Entity.Action<Vector3, float, float, long, bool, bool?, pMovementType?> TransformChanged;
        public AudioListener AudioListener { get { return _playerView.AudioListener; } }

        public void ChangeFieldOfView()
        {
            // Scales the option FOV by the mean of the speed multiplier and 1: an FOV of 70 with
            // multiplier 2 gives 70*3/2 = 105, and multiplier 1 leaves it at 70.
            _playerView.SetFieldOfView((int)(_options.FieldOfView * (_movementSpeedMultiplier + 1) / 2), false);
        }

        public AABB BoundingBox
        {
            get { return _player.BoundingBox; }
        }

        public Vector2i ChunkPosition => _player.ChunkPosition;

        public bool ItemCanBeEaten
        {
            get
            {
                // Because && binds tighter than ||, this reads: the delay has run out, an item is
                // held, and the item is either non-cake food eaten while hungry (or with id 322),
                // a milk bucket, or the item with id 373.
                return 
                    (_eatDelay <= 0 && CurrentItem != null &&
                     (CurrentItem.Item is ItemFood && !(CurrentItem.Item is ItemCake) && (IsHungry || CurrentItem.Item.Id == 322) ||
                      CurrentItem.Item is ItemBucketMilk || CurrentItem.Item.Id == 373));
            }
        }

        public float BaseDigSpeed { get; set; }

        public int CurrentAttackTicks
        {
            get { return _player.CurrentAttackTicks; }
        }

        public ItemStack CurrentItem
        {
            get { return InventoryController.CurrentItem; }
        }

        public bool IsThrowableItemInHand
        {
            // Matches the held item against three fixed item ids; an empty hand or a stack with no
            // item gives false.
            get { return CurrentItem != null && CurrentItem.Item != null && (CurrentItem.Item.Id == 332 || CurrentItem.Item.Id == 344 || CurrentItem.Item.Id == 438); }
        }

        public bool IsPlayingBowAnimation
        {
            get { return _playerView.IsPlayingBowAnimation; }
        }

        public bool IsArrowInInventory
        {
            get
            {
                // Scans only the main inventory and returns at the first stack whose id is 262 or
                // 440; the armor inventory is not checked.
                for (var i = 0; i < InventoryController.Inventory.MainInventory.Length; i++)
                {
                    var itemStack = InventoryController.Inventory.MainInventory[i];
                    if (itemStack != null && itemStack.Item != null)
                    {
                        if (itemStack.Item.Id == 262 || itemStack.Item.Id == 440)
                            return true;
                    }
                }

                return false;
            }
        }

        public bool IsFreeHand
        {
            get { return _playerView.IsFreeHand; }
        }

        public bool CanReceiveFallDamage
        {
            get { return _player.CanReceiveFallDamage; }
        }

        public int CurrentItemSlot
        {
            get { return InventoryController.CurrentInventorySlot; }
        }

        public int CurrentHotbarSlot
        {
            get { return InventoryController.CurrentHotBarSlot; }
        }

        public void SetCurrentItemSlot(int value, bool hotbarClicked = false)
        {
            // Does nothing when the slot is already current, so the item is not reselected and the
            // light is not checked again.
            if (InventoryController.CurrentInventorySlot != value)
            {
                InitializeCurrentItem(value, hotbarClicked);
            }
        }

        public void DeselectCurrentItem()
        {
            // Clearing the item also stops eating if it is in progress (see SetCurrentItem); the
            // light is then recomputed without the held item's glow.
            SetCurrentItem(null);
            CheckCurrentItemLightLevelChanged();
        }

        public void SelectCurrentItem()
        {
            InitializeCurrentItem(CurrentItemSlot, true);
        }

        public bool Enabled
        {
            get { return _playerView.Enabled; }
            set { _playerView.Enabled = value; }
        }

        public Vector3 EyePosition
        {
            // Used as the ray origin in CanInteract, while the distance check there measures from
            // the bounding-box centre.
            get { return _player.Position + _player.EyeOffset; }
        }

        public ITransform Head
        {
            get { return _playerView.Head; }
        }

        public ITransform Camera
        {
            get { return _playerView.Camera; }
        }

        public ITransform Body
        {
            get { return _playerView.Body; }
        }

        public Vector2 HeadRotation
        {
            get
            {
                // Only pitch (x) and yaw (y) are returned; roll is dropped.
                var eulerAngles = _player.Rotation.eulerAngles;
                return new Vector2(eulerAngles.x, eulerAngles.y);
            }
        }

        public int Health
        {
            get { return _player.Health; }
            set { _player.Health = value; }
        }

        public int OxygenValue { get; set; }
        public int ArmorValue { get; set; }
        public int FoodPoints { get; set; }

        public bool IsHungry
        {
            // Any value below the fixed maximum of 20 counts as hungry, which is what lets
            // ordinary food pass ItemCanBeEaten.
            get { return FoodPoints < MaxFoodPoints; }
        }

        public int MaxFoodPoints
        {
            get { return 20; }
        }

        public long Id
        {
            get { return _player.Id; }
        }

        public IPlayerInventoryController InventoryController
        {
            get
            {
                // Only logs; it still returns null, so callers that dereference the result will
                // fail until Initialize(GameType) has run.
                if (_inventoryController == null)
                {
                    SLogger.LogError("PlayerController.InventoryController is initialized in GameProcessController.ProcessEventServiceOnJoinMapSucceeded");
                }

                return _inventoryController;
            }
            private set { _inventoryController = value; }
        }

        public bool IsAlive
        {
            // Derived from the model's Health value, whereas IsWalk checks the model's own IsAlive
            // flag.
            get { return _player.Health > 0; }
        }

        public bool IsInWater
        {
            get { return _player.IsInWater; }
        }

        public bool IsHeadInWater
        {
            // Uses the environment controller's current environment type, which is separate from
            // the model's body-level IsInWater.
            get { return _environmentController.CurrentEnvironmentType == EnvironmentType.Water; }
        }

        public float GetCurrentRotationY()
        {
            // The model returns radians and this converts them to degrees; PlayerDirectionYaw
            // returns the raw model value unconverted.
            return _player.GetCurrentRotationY() * Mathf.Rad2Deg;
        }

        public float InteractionLength
        {
            get { return _playerView.InteractionLength; }
        }

        public float HighlightSize
        {
            get { return _playerView.HighlightSize; }
        }

        public float PlayerDirectionYaw
        {
            get { return _player.GetCurrentRotationY(); }
        }

        public Vector3 Position
        {
            get { return _player.Position; }
        }

        public Vector3i Position3I
        {
            get { return _player.Position3I; }
        }

        public bool IsEating { get { return _player.IsEating; } }

        public PlayerController(
            IPlayer player,
            IGenericFactory<IPlayerInventoryController> inventoryControllerFactory,
            IGenericFactory<IPlayerView> playerViewFactory,
            IOptions options,
            IAudioController audioController,
            IEnvironmentController environmentController,
            ISkinService skinService,
            IRayBoxCollisionService rayBoxCollisionService,
            IToolsService toolsService)
        {
            _audioController = audioController;
            _environmentController = environmentController;
            _player = player;
            _skinService = skinService;

            _inventoryControllerFactory = inventoryControllerFactory;
            _playerViewFactory = playerViewFactory;
            _options = options;
            this._rayBoxCollisionService = rayBoxCollisionService;
            this._toolsService = toolsService;
            // Interaction distances are cached squared now and recomputed when the protocol
            // settings are initialized later.
            _toolsService.ProtocolSettingsInitialized += ToolsServiceOnProtocolSettingsInitialized;

            // Squared so CanInteract can compare against sqrMagnitude without a square root; a
            // distance of 5 is stored as 25.
            _interactionDistanceSqr = _toolsService.SetupProtocolSettings.InteractionDistance * _toolsService.SetupProtocolSettings.InteractionDistance;
            _maxHitDistanceSqr = _toolsService.SetupProtocolSettings.MaxHitDistance * _toolsService.SetupProtocolSettings.MaxHitDistance;

            _player.EntityFalling += PlayerOnEntityFalling;
            _player.HealthsChanged += PlayerOnHealthsChanged;

            // The model starts disabled.
            _player.Enabled = false;

            PlayerViewMode mode = (PlayerViewMode)(_options.EnableThirdPersonCamera ? 1 : 0);
            // _playerView is still null here, so SetCameraMode takes its creation branch, creating
            // the view and subscribing to its events. FlyModeSet and BuildAnimation below rely on
            // that view existing.
            SetCameraMode(mode, true);

            if (_options.EnableThirdPersonCamera)
            {
                SetThirdCameraDistance(_options.ThirdPersonCameraDistance);
            }

            FlyModeSet(_options.IsFlying);

            BuildAnimation(true);
        }

        /// <summary>
        /// Runs once per tick only while an eating delay is active. For a delay of 5 the values go
        /// 4, 3, 2, 1, 0 (eating is allowed again at 0), then -1, at which point the handler
        /// unsubscribes itself.
        /// </summary>
        private void TimeControllerOnTick()
        {
            _eatDelay--;
            
            if (_eatDelay < 0)
            {
                _toolsService.TimeController.Tick -= TimeControllerOnTick;
            }
        }

        /// <summary>
        /// Refreshes the cached squared distances when the server's protocol settings arrive after
        /// construction.
        /// </summary>
        private void ToolsServiceOnProtocolSettingsInitialized()
        {
            _interactionDistanceSqr = _toolsService.SetupProtocolSettings.InteractionDistance * _toolsService.SetupProtocolSettings.InteractionDistance;
            _maxHitDistanceSqr = _toolsService.SetupProtocolSettings.MaxHitDistance * _toolsService.SetupProtocolSettings.MaxHitDistance;
        }

        /// <summary>
        /// With an empty hand the view plays a plain attack, with a weapon a sword swing, and with
        /// any other item a single dig swing.
        /// </summary>
        public void AttackAnimation()
        {
            if (InventoryController.CurrentItem == null)
            {
                _playerView.AttackAnimation();
            }
            else
            {
                if (InventoryController.CurrentItem.Item is ItemWeapon)
                {
                    _playerView.SwordAttackAnimation();
                }
                else
                {
                    _playerView.DigAnimation(true);
                }
            }
        }

        public void ThrowAnimation()
        {
            _playerView.AttackAnimation();
        }

        public void BowAnimation()
        {
            _audioController.PlayPullingBow();
            _playerView.BowAnimation();
            // Halves walking speed while the bow is drawn; TryToLaunchArrow and CancelShooting set
            // it back to 1.
            _bowModifierForMovementSpeed = 0.5f;

            UpdateSpeed();
        }

        public void TryToLaunchArrow()
        {
            _audioController.StopPullingBow();
            _bowModifierForMovementSpeed = DefaultSpeedMultiplier;

            UpdateSpeed();

            // Stays false after a shot until CancelShooting or Initialize sets it back to true.
            IsBowReadyToFire = false;

            _audioController.PlayBowShot(new Vector3());

            _playerView.TryToLaunchArrow();
        }

        public void CancelShooting()
        {
            // Set before the null guard, so the flag resets even when no view exists.
            IsBowReadyToFire = true;

            if (_playerView == null)
            {
                return;
            }

            _audioController.StopPullingBow();
            _bowModifierForMovementSpeed = DefaultSpeedMultiplier;

            UpdateSpeed();

            _playerView.CancelShooting();
        }

        public void CastHook(bool active, bool playAnimation)
        {
			_playerView.CastHook(active, playAnimation);
            CheckCurrentItemLightLevelChanged();
		}

        public bool BoundingBoxIntersectWith(AABB aabb)
        {
            return _player.BoundingBox.IntersectWith(aabb);
        }

        public void BuildAnimation(bool once)
        {
            _playerView.BuildAnimation(once);
        }

        public void CheckBlockChangeOnPlayerPosition()
        {
            // Compares the current feet and head block ids with the ones stored on the last block
            // change and notifies the view on any difference; it does not update the stored ids
            // itself.
            var legBlockId = _player.Map.GetBlockData(Position3I).Id;
            var bodyBlockId = _player.Map.GetBlockData(Vector3i.Unity2MapPosition(Head.Position)).Id;
            if (_lastLowerBlockWithPlayer != legBlockId || _lastUpperBlockWithPlayer != bodyBlockId)
            {
                _playerView.BlockWithPlayerChanged();
            }
        }

        public void CheckCurrentItemLightLevelChanged()
        {
            // Starts from the light at the head's block; a held luminous item replaces it only if
            // its light is brighter.
            var blockLight = _environmentController.GetBlockLight(Vector3i.Unity2MapPosition(Head.Position));

            // item light level checking
            if (CurrentItem != null && BlockSet.Luminous.ContainsKey(CurrentItem.Item.Id))
            {
                var itemLight = _environmentController.GetLight(0, BlockSet.Luminous[CurrentItem.Item.Id]);
                // Brightness is compared through Color.grayscale, and the brighter colour wins.
                if (((Color)itemLight).grayscale > ((Color)blockLight).grayscale)
                    blockLight = itemLight;
            }

            _playerView.SetLight(blockLight);
            _prevLightColor = blockLight;
        }

        public void Initialize(GameType gameType)
        {
            _gameType = gameType;
            // A separate inventory controller is created for each game type, keyed by the enum
            // name.
            InventoryController = _inventoryControllerFactory.Create(gameType.ToString());
            InventoryController.HotbarChanged += InventoryControllerOnHotbarChanged;

            // Creative mode doubles the model's game-mode speed; this factor is separate from the
            // SpeedMultiplier that UpdateSpeed writes.
            _player.GameModeSpeedMultiplier = gameType == GameType.Creative ? CreativeSpeedMultiplier : DefaultSpeedMultiplier;
        }

        public void PlayPain()
        {
            _audioController.PlayPain();
        }

        public void PlaySuffocation()
        {
            _audioController.PlaySuffocation();
        }

        public void Damage(int damage)
        {
            _player.Damage(damage);
        }

        public void TwitchCamera()
        {
            _playerView.TwitchCamera();
        }

        public void StopDieAnimation()
        {
            _playerView.StopDieAnimation();
        }

        public void Die()
        {
            // On the ground the body is placed at the bottom centre of its bounding box. In the
            // air it steps down through air blocks to the first solid one and is placed on top of
            // it: air at y 10 and 9 with stone at 8 puts the body at y 9.
            if (_player.IsGrounded)
            {
                SetPosition(new Vector3(BoundingBox.Center.x, BoundingBox.MinY, BoundingBox.Center.z));
            }
            else
            {
                var pos = Position3I;

                while (_player.Map.GetBlockData(pos).Id == BlockFactory.AirId)
                    pos += Vector3i.Down;

                SetPosition(new Vector3(pos.X, pos.Y + 1, pos.Z));
            }

            // The view is disabled and motion stopped before the death animation starts.
            Enabled = false;
            Stop();

            _playerView.StartDieAnimation();
            SetPlayerModelSkin();
        }

        public void DigStart(bool once)
        {
            _player.IsDigging = true;

            _playerView.DigAnimation(once);
        }

        public void DigStop()
        {
            // The digging flag is cleared before the view null guard, so the model is updated even
            // without a view.
            _player.IsDigging = false;

            if (_playerView == null)
            {
                return;
            }

            _playerView.StopDigAnimation();

            // Resumes the walk animation if the player is still walking after digging.
            if (IsWalk)
                WalkAnimation(true);
        }

        public void EatingStart()
        {
            // Ignores a repeated start and a dead player.
            if (IsEating || !IsAlive)
                return;

            _player.IsEating = true;
            _playerView.EatingStart();
            _eatingModifierMovementSpeed = 0.5f;

            UpdateSpeed();
        }

        public void EatingStop()
        {
            if (_playerView == null)
            {
                return;
            }

            // Only a non-stackable held item starts the eating delay. The tick handler is added
            // only when the delay is at or below zero, and the delay is then set to
            // DigTimeScalePenalty, 5 ticks.
            if (CurrentItem != null)
            {
                if (!CurrentItem.IsStackable)
                {
                    if (_eatDelay <= 0)
                    {
                        _toolsService.TimeController.Tick += TimeControllerOnTick;
                    }

                    _eatDelay = DigTimeScalePenalty;
                }
            }

            _player.IsEating = false;
            _playerView.EatingStop();
            // Restores the eating speed factor to 1 before the speed is recomputed.
            _eatingModifierMovementSpeed = 1f;

            UpdateSpeed();
        }

        public void FlyDown(bool state)
        {
            _player.IsMoveDown = state;
        }

        public void FlyModeSet(bool isFlyMode)
        {
            // Fly mode is just gravity switched off on the model.
            _player.IsGravity = !isFlyMode;

            // In flight with an animated camera the walk animation stops; with gravity, sideways
            // input set and forward input near zero, the walk animation starts.
            if (_playerView.IsCameraAnimated && !_player.IsGravity)
                WalkAnimation(false);
            else if(!MathU.Approximately(_player.MoveStrafing, 0, 0.001f) && MathU.Approximately(_player.MoveForward, 0, 0.001f) && _player.IsGravity)
                WalkAnimation(true);
        }

        public void FlyUp(bool state)
        {
            _player.IsJumping = state;
        }

        public float GetCurrentToolDigTime(Block block)
        {
            // In water the base dig speed is multiplied by 5 before the inventory computes the dig
            // time, so a base of 1 becomes 5.
            return InventoryController.GetCurrentToolDigTime(block, IsInWater ? BaseDigSpeed * DigTimeScalePenalty : BaseDigSpeed);
        }

        public CardinalDirections GetPlayerDirection()
        {
            return _player.GetPlayerDirection();
        }

        /// <summary>
        /// Resets state for a new life. With setDefaultValue it selects the slot held in hotbar
        /// entry 0, sets the FOV to 60, turns burning off, resets speed to the default (multiplier
        /// 1) and derives the jump velocity; otherwise it reselects the current slot.
        /// </summary>
        public void Initialize(bool setDefaultValue = false)
        {
            LethalDamageType = pDamageType.Hunger;
            KillerId = 0;
            _player.HorizontalMovementMode = _options.HorizontalMovementMode;

            _playerView.Initialize(_environmentController, _gameType);
            _playerView.SetLight(_prevLightColor);
            SetPlayerModelSkin();

            if (setDefaultValue)
            {
                InitializeCurrentItem(InventoryController.Inventory.HotBar[0], true);
                _playerView.SetFieldOfView(60);
                SetBurningParticle(false);

                const float defaultPlayerSpeed = DeafultPlayerSpeed;
                MovementSpeed = defaultPlayerSpeed;

                // Jump velocity is sqrt(2 * -g), the speed that rises one unit against gravity: g
                // = -32 gives 8.
                JumpVelocity = MathU.Sqrt(2 * -_toolsService.SetupProtocolSettings.GravityAcceleration);
            }
            else
            {
                InitializeCurrentItem(CurrentItemSlot);
            }

            PlayerViewMode mode = (PlayerViewMode)(_options.EnableThirdPersonCamera ? 1 : 0);
            // The view already exists here, so a changed mode replaces it and setDefaultValue
            // chooses 60 or the option FOV for the new view.
            SetCameraMode(mode, setDefaultValue);

            if (_options.EnableThirdPersonCamera)
            {
                SetThirdCameraDistance(_options.ThirdPersonCameraDistance);
                _playerView.SetOptionsConditionForShadow(_options.EnableShadowProjector);
            }

            _playerView.UpdateArmor(_inventoryController.Inventory.ArmorInventory);

            // Cleared, so the next CheckBlockChangeOnPlayerPosition compares the player's position
            // against id 0.
            _lastLowerBlockWithPlayer = 0;
            _lastUpperBlockWithPlayer = 0;
            BodyContactsData = 0;
            // Each new life starts with the bow ready and no eating in progress.
            IsBowReadyToFire = true;

            _player.IsEating = false;
        }

        public void SetPlayerModelSkin()
        {
            Texture skinTexture = _skinService.GetSkinTextureBySkinId(_options.Skin);
            _playerView.SetPlayerModelSkin(skinTexture);
        }

        public void SetBurningParticle(bool isBurning)
        {
            _isBurning = isBurning;
            _playerView.SetBurningParticle(isBurning);
        }

        public void PlayBubblesParticle()
        {
            if (!IsAlive)
            {
                return;
            }

            _playerView.PlayBubblesParticle();
        }

        public void PlayBrokenItem()
        {
            if (!IsAlive)
            {
                return;
            }

            _audioController.PlayBreakItem();
        }

        public void StopBubblesParticle()
        {
            _playerView.StopBubblesParticle();
        }

        public PlayerViewMode PlayerCameraMode
        { 
            get { return _playerView.PlayerCameraMode; }
        }

        public bool Respawning
        {
            get { return _playerView.Respawning; }
            set { _playerView.Respawning = value; }
        }
        
        /// <summary>
        /// There are three cases. With no view, one is created and subscribed. With a different
        /// mode, the old view's state is captured, its eight handlers are removed, it is reset and
        /// released, and a new view is created, restored and subscribed. With the same mode nothing
        /// happens. The subscribe and unsubscribe lists must stay identical.
        /// </summary>
        public void SetCameraMode(PlayerViewMode mode, bool setDefaultFieldOfView)
        {
            bool subscribePlayerView = false;
            if (_playerView == null)
            {
                _playerView = _playerViewFactory.Create(mode.ToString());
                subscribePlayerView = true;
            }
            else if (_playerView.PlayerCameraMode != mode)
            {
                subscribePlayerView = true;
                // Captured before release because the new view starts with default state.
                var itemStack = _playerView.ItemStack;
                var invisibility = _playerView.Invisibility;
                var toolType = _playerView.CurrentToolType;

                _playerView.TransformChanged -= PlayerViewOnTransformChanged;
                _playerView.CameraPositionChange -= PlayerViewOnCameraPositionChanged;
                _playerView.AnimationBlockHit -= PlayerViewOnAnimationBlockHit;
                _playerView.PlayStepSound -= PlayStepSound;
                _playerView.Jumped -= PlayerViewOnJumped;
                _playerView.Grounded -= PlayerViewOnGrounded;
                _playerView.ShootWithBow -= PlayerViewOnShootWithBow;
                _playerView.ApplicationFocus -= PlayerViewOnApplicationFocus;

                _playerView.Enabled = false;
                _playerView.ResetEffects();
                _playerView.ResetSubscription();

                _playerViewFactory.Release(_playerView);
                _playerView = _playerViewFactory.Create(mode.ToString());

                _playerView.Invisibility = invisibility;
                _playerView.Initialize(_environmentController, _gameType);
                _playerView.SetPosition(_player.Position);
                _playerView.SetFieldOfView(setDefaultFieldOfView ? 60 : _options.FieldOfView, true);
                _playerView.SetOptionsConditionForShadow(_options.EnableShadowProjector);

                // Replays walking, held item, status particles, burning, armor, light and skin
                // onto the new view, so switching modes keeps the look unchanged.
                WalkAnimation(IsWalk);
                SetCurrentItem(itemStack, toolType);
                UpdateStatusEffectParticle(_particleStatusEffects);
                SetBurningParticle(_isBurning);
                UpdateArmor();

                _playerView.SetLight(_prevLightColor);
                SetPlayerModelSkin();
            }

            if (subscribePlayerView)
            {
                _playerView.TransformChanged += PlayerViewOnTransformChanged;
                _playerView.CameraPositionChange += PlayerViewOnCameraPositionChanged;
                _playerView.AnimationBlockHit += PlayerViewOnAnimationBlockHit;
                _playerView.PlayStepSound += PlayStepSound;
                _playerView.Jumped += PlayerViewOnJumped;
                _playerView.Grounded += PlayerViewOnGrounded;
                _playerView.ShootWithBow += PlayerViewOnShootWithBow;
                _playerView.ApplicationFocus += PlayerViewOnApplicationFocus;
            }
        }

        public void SetThirdCameraDistance(int distance)
        {
            _playerView.SetThirdCameraDistance(distance);
        }

        public bool CanInteractWithBlock(AABB bounds, bool checkObstacle = false)
        {
            // Blocks use the interaction distance and entities use the max hit distance; both are
            // squared values.
            return CanInteract(bounds.Center, _interactionDistanceSqr, checkObstacle);
        }

        public bool CanInteractWithEntity(AABB bounds, bool checkObstacle = false)
        {
            return CanInteract(bounds.Center, _maxHitDistanceSqr, checkObstacle);
        }

        /// <summary>
        /// Fails first when the squared distance from the bounding-box centre exceeds the limit:
        /// with a limit of 25, a target 6 away (36) fails. Otherwise it may raycast from the eye
        /// over the exact distance, ignoring RayMissBlocks, and any hit block or view refusal gives
        /// false.
        /// </summary>
        public bool CanInteract(Vector3 boundsCenter, float interactionDistSqr, bool checkObstacle = false)
        {
            var result = true;

            if ((boundsCenter - BoundingBox.Center).sqrMagnitude > interactionDistSqr)
            {
                result = false;
            }
            else
            {
                var vectorToTarget = boundsCenter - EyePosition;
                var eyeDirection = vectorToTarget.normalized;
                var ray = new Ray(EyePosition, eyeDirection);

                Vector3i? obstacle = null;

                if (checkObstacle)
                    obstacle = _rayBoxCollisionService.Raycast(false, ray, vectorToTarget.magnitude, false, BlockSet.RayMissBlocks);

                if (obstacle != null || !_playerView.CanInteract(boundsCenter))
                    result = false;
            }

            return result;
        }

        public void SetHandItemVisible(bool state)
        {
            _playerView.SetHandItemVisible(state);

            if (state)
                CheckCurrentItemLightLevelChanged();
        }

        /// <summary>
        /// Syncs the model's effects to the server list. Each entry is added or overwritten, keyed
        /// by type and stamped with the current tick. Types missing from the list are removed and
        /// returned: a model holding A and B with incoming [A] removes B and returns [B].
        /// </summary>
        public List<pStatusEffectType> UpdateStatusEffects(List<pStatusEffect> statusEffects)
        {
            UpdateStatusEffectParticle(statusEffects);

            for (var i = 0; i < statusEffects.Count; i++)
            {
                var statusEffect = new StatusEffect(statusEffects[i].level, statusEffects[i].ticks_left, statusEffects[i].type, _toolsService.TimeController.Ticks);
                SLogger.Log(SLogger.LogComponents.Effects, () => "UpdateStatusEffect: " + statusEffect);
                _player.StatusEffects[statusEffect.Type] = statusEffect;
            }

            // The keys are copied with ToList before the loop below changes the dictionary; Except
            // also drops duplicate types.
            var statusEffectForRemoval = _player.StatusEffects.Keys.ToList().Except(statusEffects.ConvertAll(x => x.type)).ToList();

            for (int i = 0; i < statusEffectForRemoval.Count; i++)
            {
                // Logged before removal, while the entry is still in the dictionary.
                SLogger.Log(SLogger.LogComponents.Effects, () => "RemoveStatusEffect: " + _player.StatusEffects[statusEffectForRemoval[i]]);
                _player.StatusEffects.Remove(statusEffectForRemoval[i]);
            }

            return statusEffectForRemoval;
        }

        private void UpdateStatusEffectParticle(List<pStatusEffect> currentEffects)
        {
            // Kept so SetCameraMode can replay it; a null or empty list stops the particle effect.
            _particleStatusEffects = currentEffects;

            if (currentEffects == null || currentEffects.Count == 0)
            {
                _playerView.StopStatusEffect();
            }
            else
            {
                _playerView.PlayStatusEffectWithColor(_playerView.CalcPotionLiquidColor(currentEffects));
            }
        }

        private void WalkAnimation(bool state)
        {
            _isWalk = state;
            // The sneak variant plays only while walking and sneaking.
            _playerView.WalkAnimation(_isWalk, state && _player.IsSneaking);
        }

        protected virtual void OnHealthChanged(int health)
        {
            var handler = HealthChanged;
            if (handler != null) handler(health);
        }

        public void SetOptionsConditionForShadow(bool state)
        {
            _playerView.SetOptionsConditionForShadow(state);
        }

        public void SetHorizontalMovementMode()
        {
            _player.HorizontalMovementMode = _options.HorizontalMovementMode;
        }

        public void InitializeCurrentItem(int slot, bool hotbarClicked = false, bool force = false)
        {
            // The slot is set in the inventory controller first so CurrentItem matches it; the
            // item shown is the main-inventory stack at that slot, with tool type None.
            InventoryController.SetCurrentInventorySlot(slot, hotbarClicked);
            SetCurrentItem(InventoryController.Inventory.MainInventory[slot], ToolType.None, force);

            CheckCurrentItemLightLevelChanged();
        }

        public void Look(Quaternion rotation)
        {
            _playerView.Look(rotation);
        }
        
        public void Move(Vector2 position)
        {
            // The input's y becomes strafing and its negated x becomes forward, in that argument
            // order.
            SetStrafingAndForward(position.y, -position.x);

            _playerView.UpdateCamera();
        }

        public void MoveTo(Vector3 targetPosition)
        {
            // Sets a unit-length motion toward the target, overwriting the vertical component as
            // well.
            _player.Motion = (targetPosition - Position).normalized;
        }

        public void PlayItemPickedUpSound()
        {
            _audioController.PlayPickup();
        }

        public bool IsItemInHand(short id)
        {
            return CurrentItem != null && CurrentItem.Item != null && CurrentItem.Item.Id == id;
        }

        public void ResetAttackTicks()
        {
            // Sets the attack counter to MinTicksBetweenHits.
            _player.CurrentAttackTicks = MinTicksBetweenHits;
        }

        public void SetFieldOfView(int value, bool immediate = true)
        {
            _playerView.SetFieldOfView(value, immediate);
        }

        public void RestoreCameraPosition()
        {
            _playerView.RestoreCameraPosition(_player.EyeOffset);
        }

        public Ray ScreenPointToRay(Vector2 fingerPosition)
        {
            return _playerView.ScreenPointToRay(fingerPosition);
        }

        public void SetInventorySize(int hotbarSize)
        {
            InventoryController.Inventory.SetHotBarSize(hotbarSize);
        }

        public void SetMinTimeBetweenMoveActionInMilliseconds(int minTimeBetweenMoveActionInMilliseconds)
        {
            _player.MinTimeBetweenMoveActionMilliseconds = minTimeBetweenMoveActionInMilliseconds;
        }

        public void SetPosition(Vector3 position)
        {
            // Model and view positions are set together so they stay in step.
            _player.SetPositionAndBounds(position);
            _playerView.SetPosition(position);
        }

        public void SetRotation(int pitch, int yaw)
        {
            // The integer pitch and yaw are each multiplied by the same factor to give Euler
            // degrees; roll stays zero.
            _player.Rotation = Quaternion.Euler(pitch * 1.4055399f, yaw * 1.4055399f, 0);
        }

        public void SetSneakMode(bool isSneakMode)
        {
            // Returns early so an unchanged state does not trigger a speed update.
            if (_player.IsSneaking == isSneakMode)
            {
                return;
            }

            _player.IsSneaking = isSneakMode;
            _sneakModifierForMovementSpeed = isSneakMode ? 0.5f : 1f;

            UpdateSpeed();
        }

        public void Stop()
        {
            // Keeps the vertical motion so a fall continues, while clearing horizontal motion,
            // input axes and fly up/down.
            _player.Motion = new Vector3(0, _player.Motion.y, 0);
            SetStrafingAndForward(0, 0);

            FlyUp(false);
            FlyDown(false);
        }

        public void UpdateSkin()
        {
            _playerView.UpdateSkin();

            CheckCurrentItemLightLevelChanged();
            
            SetPlayerModelSkin();
        }

        public void UpdateNauseaEffect()
        {
            // When no nausea effect is present, TryGetValue leaves the default value, and the view
            // receives that.
            _player.StatusEffects.TryGetValue(pStatusEffectType.Nausea, out var statusEffect);
            _playerView.UpdateNauseaEffect(statusEffect);
        }

        public void HideParticles()
        {
            _playerView.HideParticles();
        }

        public void ShowParticles()
        {
            _playerView.ShowParticles();
        }
        
        private void UpdateSpeed()
        {
            // For example, multiplier 1 with the bow drawn (0.5) and sneaking (0.5) gives 0.25.
            _player.SpeedMultiplier = _movementSpeedMultiplier * _bowModifierForMovementSpeed * _sneakModifierForMovementSpeed * _eatingModifierMovementSpeed;
        }

        private void InventoryControllerOnHotbarChanged(int[] hotBar)
        {
            if (HotbarChanged != null)
            {
                HotbarChanged(hotBar);
            }
        }

		public void PlayGurgleWaterSound()
        {
            if (!IsAlive)
            {
                return;
            }

            _audioController.PlayGurgleWater();
        }

        public void PlayLavaFlowSound(bool isInLava)
        {
            if (isInLava)
            {
                _audioController.PlayLavaFlow(Position);
            }
            else
            {
                _audioController.StopLavaFlow();
            }
        }

        private void PlayStepSound(BlockData blockData)
        {
            _audioController.PlayStep(blockData.Id);
        }
        
        private void SetCurrentItem(ItemStack itemStack, ToolType toolType = ToolType.None, bool force = false)
        {
            // Switching to an empty hand or to non-food while eating stops eating first, which may
            // start the eating delay.
            if (IsEating)
            {
                if (itemStack == null || !(itemStack.Item is ItemFood))
                {
                    EatingStop();
                }
            }

            _playerView.SetCurrentItem(itemStack, toolType, force);

            CheckCurrentItemLightLevelChanged();
        }

        public void PlayWaterFlowSound(bool isInWater)
        {
            if (isInWater)
            {
                _audioController.PlayWaterFlow(Position);
            }
            else
            {
                _audioController.StopWaterFlow();
            }
        }
        
        private void PlayerOnEntityFalling(int fallDistance)
        {
            var handler = EntityFalling;
            if (handler != null) handler(fallDistance);
        }

        private void PlayerOnHealthsChanged(int health)
        {
            OnHealthChanged(health);
        }

        private void PlayerViewOnAnimationBlockHit()
        {
            var handler = HitTargetBlock;
            if (handler != null) handler();
        }

        private void PlayerViewOnGrounded()
        {
            _audioController.PlayGrounded();
        }

        private void PlayerViewOnShootWithBow(float strength)
        {
            var handler = ShootWithBow;
            if (handler != null) handler(strength);
        }

        private void PlayerViewOnJumped()
        {
            _audioController.PlayJump();
        }

        private void PlayerViewOnCameraPositionChanged(Vector3 position)
        {
            var handler = CameraPositionChange;
            if (handler != null) handler(position);
        }

        private void PlayerViewOnApplicationFocus(bool state)
        {
            if (!state)
            {
                Stop();
            }
        }

        public Vector3 BodyDirection { get; private set; }

        private void OnTransformChanged(Vector3 at, float yaw, float pitch, long movedAtTime, bool changedBlock, bool? isLanding, pMovementType? movementType)
        {
            var handler = TransformChanged;
            if (handler != null) handler(at, yaw, pitch, movedAtTime, changedBlock, isLanding, movementType);
        }

        /// <summary>
        /// On a block change it rechecks the light, records the feet (at) and head block ids, and
        /// toggles the water flag along with the first-person walk animation. On every call it
        /// updates the flammable, lava and cactus flags, stores the body's forward direction and
        /// relays the event.
        /// </summary>
        private void PlayerViewOnTransformChanged(Vector3 at, float yaw, float pitch, long movedAtTime, bool changedBlock, bool? isLanding, pMovementType? movementType)
        {
            if (changedBlock)
            {
                CheckCurrentItemLightLevelChanged();

                _lastLowerBlockWithPlayer = _player.Map.GetBlockData(Vector3i.Unity2MapPosition(at)).Id;
                _lastUpperBlockWithPlayer = _player.Map.GetBlockData(Vector3i.Unity2MapPosition(Head.Position)).Id;

                // BodyContactsData: INWATER = 8, FLAMMABLE = 32, TOUCHEDLAVA = 2, INCACTUS = 512
                if (_player.IsInWater)
                {
                    // Bits are set with OR and cleared with AND NOT, leaving the other bits
                    // intact: 0 becomes 8 on entering water, and 8 & ~8 becomes 0 on leaving.
                    BodyContactsData = (short)(BodyContactsData | 8);

                    if (_playerView.PlayerCameraMode == PlayerViewMode.FirstPersonMode)
                        WalkAnimation(false);
                }
                else
                {
                    BodyContactsData = (short)(BodyContactsData & ~8);
                    if (_playerView.PlayerCameraMode == PlayerViewMode.FirstPersonMode && _player.Moving && !IsWalk)
                        WalkAnimation(true);
                }
            }

            if (_player.IsFlammable)
                BodyContactsData = (short)(BodyContactsData | 32);
            else
                BodyContactsData = (short)(BodyContactsData & ~32);

            if (_player.IsBoundingBoxInLava)
                BodyContactsData = (short)(BodyContactsData | 2);
            else
                BodyContactsData = (short)(BodyContactsData & ~2);

            if (_player.IsCollidedWithCactus)
                BodyContactsData = (short)(BodyContactsData | 512);
            else
                BodyContactsData = (short)(BodyContactsData & ~512);
            
            BodyDirection = _playerView.Body.Forward;
            OnTransformChanged(at, yaw, pitch, movedAtTime, changedBlock, isLanding, movementType);
        }

        private void SetStrafingAndForward(float strafing, float forward)
        {
            // Both axes below 0.001 stop the walk animation; otherwise it starts if it is not
            // already running.
            if (MathU.Abs(strafing) < 0.001f && MathU.Abs(forward) < 0.001f)
                WalkAnimation(false);
            else if (!IsWalk)
                WalkAnimation(true);

            // The backward direction comes from the model before the new axis values are stored.
            _playerView.UpdateWalkAnimDirection(_player.IsMoveBackward);
            _player.MoveStrafing = strafing;
            _player.MoveForward = forward;
        }

        public string Name { get { return _options.Nickname; } }

        public ToolViewData GetToolViewData()
        {
            return new ToolViewData(_playerView.ToolEndPoint.position, _prevLightColor);
        }

        public void SetEntityImpulse(Vector3 direction, float distance = 1)
        {
            // Treats distance as a height, giving speed sqrt(2 * h * -g): h = 1 with g = -32 gives
            // 8, applied along a unit direction.
            distance = MathU.Sqrt(distance * 2 * -_toolsService.SetupProtocolSettings.GravityAcceleration);

            _player.Motion = distance * direction;
        }

        /// <summary>
        /// Releases the view, clears the inventory and releases its controller, drops all event
        /// subscribers, unhooks from the tools service and returns the model so the caller can
        /// release it.
        /// </summary>
        public IList<IReleasable> Release()
        {
            _playerViewFactory.Release(_playerView);

            if (_inventoryController != null)
            {
                _inventoryController.Inventory.ClearAll();
                InventoryController.HotbarChanged -= InventoryControllerOnHotbarChanged;
                _inventoryControllerFactory.Release(_inventoryController);
            }

            CameraPositionChange = null;
            EntityFalling = null;
            HealthChanged = null;
            HitTargetBlock = null;
            HotbarChanged = null;
            ShootWithBow = null;
            TransformChanged = null;

            _toolsService.ProtocolSettingsInitialized -= ToolsServiceOnProtocolSettingsInitialized;
            _toolsService.TimeController.Tick -= TimeControllerOnTick;

            return new List<IReleasable>{_player};
        }
    }
}
