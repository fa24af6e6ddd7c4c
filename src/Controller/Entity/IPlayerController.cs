using System;
using System.Collections.Generic;
using Planet.Controller.Inventory;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Tools.Map;
using Planet.View.Entity;
using Planet.Model.Map.Item;
using protocol;
using UnityEngine;
using Uniject.Interface;
using Uniject;
using Planet.Model.StatusEffects;
using Planet.Model.Map.Block;

namespace Planet.Controller.Entity
{
    /// <summary>
    /// Contract for the local player character, covering movement, camera, combat, eating, stats
    /// and effects. It is releasable, so it holds resources that must be freed.
    /// </summary>
    public interface IPlayerController : IReleasable
    {
        /// <summary>
        /// Returns player id.
        /// </summary>
        long Id { get; }

        /// <summary>
        /// Returns player eye position.
        /// </summary>
        Vector3 EyePosition { get; }

        /// <summary>
        /// Returns player position.
        /// </summary>
        Vector3 Position { get; }

        /// <summary>
		/// Returns player block position considering 0.5f difference.
        /// </summary>
        Vector3i Position3I { get; }

        /// <summary>
        /// Returns the player's chunk coordinates.
        /// </summary>
        Vector2i ChunkPosition { get; }

        /// <summary>
        /// Enable/disable player movement. Used only to disable ability to move when joining to game.
        /// </summary>
        bool Enabled { set; get; }

        /// <summary>
        /// Returns true if player can receive fall damage and play fall sound
        /// </summary>
        bool CanReceiveFallDamage { get; }

        /// <summary>
        /// Inventory slot of the item in hand; kept apart from CurrentHotbarSlot.
        /// </summary>
        int CurrentItemSlot { get; }

        /// <summary>
        /// Current oxygen value. If value is -1 hide oxygen bar
        /// </summary>
        int OxygenValue { get; set; }

        /// <summary>
        /// Player rbounding box
        /// </summary>
        AABB BoundingBox { get; }

        /// <summary>
        /// Returns player inventory controller.
        /// </summary>
        IPlayerInventoryController InventoryController { get; }

        /// <summary>
        /// Returns player head transform.
        /// </summary>
        ITransform Head { get; }

        /// <summary>
        /// Returns player camera transform.
        /// </summary>
        ITransform Camera { get; }

        /// <summary>
        /// Returns player body transform.
        /// </summary>
        ITransform Body { get; }

        /// <summary>
        /// Returns player's audio listener.
        /// </summary>
        AudioListener AudioListener { get; }

        /// <summary>
        /// Is consuming food
        /// </summary>
        bool IsEating { get; }
        /// <summary>
        /// Player is poisoned by rotten food 
        /// </summary>
        bool IsFoodPoisoned { get; }

        /// <summary>
        /// Returns player direction yaw.
        /// </summary>
        float PlayerDirectionYaw { get; }

        /// <summary>
        /// Head rotation as a two-component vector, kept apart from PlayerDirectionYaw.
        /// </summary>
        Vector2 HeadRotation { get; }

        /// <summary>
        /// Is player in water.
        /// </summary>
        bool IsInWater { get; }

        /// <summary>
        /// Is player under water.
        /// </summary>
        bool IsHeadInWater { get; }

        /// <summary>
        /// Player hp
        /// </summary>
        int Health { get; set; }

        /// <summary>
        /// Current item in inventory
        /// </summary>
        ItemStack CurrentItem { get; }

        /// <summary>
        /// The current number of attack simulation ticks (0 - if not attacking).
        /// </summary>
        int CurrentAttackTicks { get; }

        /// <summary>
        /// Is player currently alive
        /// </summary>
        bool IsAlive { get; }

        /// <summary>
        /// Is player holding snowball or potion
        /// </summary>
        bool IsThrowableItemInHand { get; }

        /// <summary>
        /// Is player playing bow leasing animation
        /// </summary>
        bool IsPlayingBowAnimation { get; }

        /// <summary>
        /// Returns true if any stack inside inventory has type of Item.Arrow.
        /// </summary>
        bool IsArrowInInventory { get; }

        /// <summary>
        /// Indicates that player in "battle mode"
        /// Get "true" when player attack others players or mobs.
        /// By default set to false after time period 
        /// </summary>
        bool InBattle { get; set; }

        /// <summary>
        /// Current armor value
        /// </summary>
        int ArmorValue { get; set; }

        /// <summary>
        /// Current time to eat
        /// </summary>
        int FoodPoints { get; set; }

        /// <summary>
        /// Indicates that player is can eat
        /// </summary>
        bool IsHungry { get; }
            
        /// <summary>
        /// Indicates how many food points can reserve player
        /// </summary>
        int MaxFoodPoints { get; }

        /// <summary>
        /// Indicates that player holding at hand item that can be eaten
        /// </summary>
        bool ItemCanBeEaten { get; }

        /// <summary>
        /// Player base dig speed 
        /// </summary>
        float BaseDigSpeed { get; set; }

        /// <summary> 
        /// Some entity game mechanic 
        /// (From minecraft) 
        /// </summary>
        int Absorption { get; set; }

        /// <summary>
        /// Player hit speed
        /// </summary>
        float HitSpeed { get; set; }

        /// <summary>
        /// Id of the entity that last killed the player, set on death.
        /// </summary>
        long KillerId { get; set; }

        /// <summary>
        /// Block position the killer was at, paired with KillerId.
        /// </summary>
        Vector3i KillerPosition { get; set; }

        /// <summary>
        /// Incoming damage type
        /// </summary>
        pDamageType LethalDamageType { get; set; }
        
        /// <summary>
        /// state contactable bodypart for this player
        /// </summary>
        short BodyContactsData { get; set; }

        /// <summary>
        /// current statuseffects
        /// </summary>        
        List<StatusEffect> StatusEffectsList { get; }

        /// <summary>
        /// how high a player can jump, multiply it when player is under effect with this parameters
        /// </summary>
        float JumpVelocity { get; set; }        

        /// <summary>
        /// player movement speed
        /// </summary>
        float MovementSpeed { get; set; }

        /// <summary>
        /// variable affected by status effects
        /// </summary>
        bool Invisibility { get; set; }

        /// <summary>
        /// True once the bow has been drawn long enough to shoot.
        /// </summary>
        bool IsBowReadyToFire { get; }
        bool IsPoisoned { get; }
        string Name { get; }

        ToolViewData GetToolViewData();

        /// <summary>
        /// Inits current hand item
        /// </summary>
        /// <param name="slot">slot number (index) 0..hotbarSize-1. Index 0 - when no item selected (in hand - gun, bomb, pickaxe, etc..) </param>
        /// <param name="hotbarClicked"> is item's slot in hotbar? </param>
        /// <param name="force"> force initialization </param>
        void InitializeCurrentItem(int slot, bool hotbarClicked = false, bool force = false);

        /// <summary>
        /// Raised when the player transform changes. Carries position, two floats, a long, two
        /// flags and an optional movement type, in that order; handlers must keep that order.
        /// </summary>
        event Planet.View.Entity.Action<Vector3, float, float, long, bool, bool?, pMovementType?> TransformChanged;

        /// <summary>
        /// Set player position. NOT GO TO THE SERVER
        /// Can be used for setting initial position
        /// </summary>
        void SetPosition(Vector3 position);

        /// <summary>
        /// Starts the eating state; pair it with EatingStop.
        /// </summary>
        void EatingStart();

        void EatingStop();

        /// <summary>
        /// The flag is held state: true while the control is pressed, false when it is released.
        /// </summary>
        void FlyDown(bool state);

        void FlyUp(bool state);

        void SetBurningParticle(bool isBurning);
        void PlayBubblesParticle();
        void PlayBrokenItem();

        void StopBubblesParticle();
        void PlayGurgleWaterSound();
        void PlayLavaFlowSound(bool isInLava);
        void PlayWaterFlowSound(bool isInWater);

        /// <summary>
        /// Defines must player behave as in Fall mode (fall if lose ground, need jump to flow) or in Fly mode (enter mid air and not fall)
        /// </summary>
        /// <param name="isFlyMode"></param>
        void FlyModeSet(bool isFlyMode);

        /// <summary>
        /// Toggles sneaking; the standalone HUD shows this state with its sneak indicator.
        /// </summary>
        void SetSneakMode(bool isSneakMode);

        /// <summary>
        /// Move player based on relative position to current position
        /// Player will not move if current (preserved) position is Zero!
        /// Use this method for moving player by joystick
        /// </summary>
        void Move(Vector2 position);

        /// <summary>
        /// Set player rotation.
        /// Use this method for moving player by mouse.
        /// </summary>
        /// <param name="rotation">Rotation</param>
        void Look(Quaternion rotation);

        /// <summary>
        /// Sets a lower bound in milliseconds between movement actions, which limits how often
        /// moves are sent.
        /// </summary>
        void SetMinTimeBetweenMoveActionInMilliseconds(int minTimeBetweenMoveActionInMilliseconds);

        /// <summary>
        /// Method converts point's screen coordinates into a world ray.
        /// </summary>
        Ray ScreenPointToRay(Vector2 fingerPosition);

        /// <summary>
        ///  returns true if boundingBox intersects with some AABB
        /// </summary>
        bool BoundingBoxIntersectWith(AABB aabb);

        /// <summary>
        /// Returns dig time in seconds if current tool is used
        /// </summary>
        /// <param name="block">item to dig</param>
        /// <returns></returns>
        float GetCurrentToolDigTime(Block block);

        /// <summary>
        /// Snaps the facing direction to a cardinal direction, for example for the position HUD.
        /// </summary>
        CardinalDirections GetPlayerDirection();

        float GetCurrentRotationY();

        float InteractionLength { get; }

        float HighlightSize { get; }

        /// <summary>
        /// Overload that sets the player up for a game type; it is kept apart from the
        /// Initialize(bool) overload below.
        /// </summary>
        void Initialize(GameType gameType);
        void SetInventorySize(int hotbarSize);
        void Stop();
        /// <summary>
        /// Passing true for once runs a single dig action instead of a continuous one.
        /// </summary>
        void DigStart(bool once);
        void DigStop();
        void BuildAnimation(bool once);
        void CheckBlockChangeOnPlayerPosition();
        void CheckCurrentItemLightLevelChanged();

        /// <summary>
        /// Raised when a dig or hit reaches the targeted block.
        /// </summary>
        event Action HitTargetBlock;
        event Action<Vector3> CameraPositionChange;
        /// <summary>
        /// The float is the shot strength reported when an arrow is released.
        /// </summary>
        event Action<float> ShootWithBow;

        /// <summary>
        /// Pitch and yaw are whole numbers, as in the values passed over the network.
        /// </summary>
        void SetRotation(int pitch, int yaw);
        Vector3 BodyDirection { get; }
        event Action<int> EntityFalling;
        /// <summary>
        /// Applies damage to health; HealthChanged reports the new value.
        /// </summary>
        void Damage(int damage);
        void PlayPain();
        void PlaySuffocation();
        event Action<int> HealthChanged;
        void PlayItemPickedUpSound();
        bool IsItemInHand(short id);

        void BowAnimation();
        void TryToLaunchArrow();
        void CancelShooting();
        void CastHook(bool active, bool playAnimation = false);
        void ResetAttackTicks();

        void SetFieldOfView(int value, bool immediate = true);
        /// <summary>
        /// Overload that can reset values to their defaults when setDefaultValue is true.
        /// </summary>
        void Initialize(bool setDefaultValue = false);

        void AttackAnimation();
        void ThrowAnimation();
        void Die();
        void RestoreCameraPosition();
        void UpdateSkin();

        void HideParticles();
        void ShowParticles();
        /// <summary>
        /// Carries the item ids of the hotbar slots after a change.
        /// </summary>
        event Action<int[]> HotbarChanged;

        void SetHorizontalMovementMode();
        void SetPlayerModelSkin();
        void ChangeFieldOfView();
        void MoveTo(Vector3 targetPosition);

        Planet.Enums.View.PlayerViewMode PlayerCameraMode { get; }
        /// <summary>
        /// True while respawning; checks on the player should allow for this state.
        /// </summary>
        bool Respawning { get; set;} 
        /// <summary>
        /// Chunk positions the player is subscribed to for map data.
        /// </summary>
        List<pChunkPosition> SubscribeChunks { get; set; }
        int MinTicksBetweenHits { get; set; }
        /// <summary>
        /// Last position confirmed by the server; it can differ from Position while moves are
        /// pending.
        /// </summary>
        Vector3 ServerPosition { get; }
        Vector2i ServerChunkPosition { get; }
        bool IsFreeHand { get; }
        int CurrentHotbarSlot { get; }
        void UpdateArmor();
        void UpdateCamera();
        void UpdateNauseaEffect();
        void SetCameraMode(PlayerViewMode mode, bool setDefaultFieldOfView);
        void SetThirdCameraDistance(int distance);
        void TwitchCamera();
        void SetCurrentItemSlot(int value, bool hotbarClicked = false);
        void SelectCurrentItem();
        void DeselectCurrentItem();
        /// <summary>
        /// The checkObstacle flag also requires a clear line to the target, not only distance.
        /// </summary>
        bool CanInteractWithBlock(AABB bounds, bool checkObstacle = false);
        bool CanInteractWithEntity(AABB bounds, bool checkObstacle = false);
        /// <summary>
        /// The distance is passed squared, so callers compare against distance times distance, for
        /// example 25 for a reach of 5.
        /// </summary>
        bool CanInteract(Vector3 boundsCenter, float interactionDistSqr, bool checkObstacle = false);
        void SetHandItemVisible(bool state);
        /// <summary>
        /// Applies the given status effects and returns the effect types that changed.
        /// </summary>
        List<pStatusEffectType> UpdateStatusEffects(List<pStatusEffect> statusEffects);

        void SetOptionsConditionForShadow(bool state);
        /// <summary>
        /// Pushes the player along the direction, scaled by distance, which defaults to 1.
        /// </summary>
        void SetEntityImpulse(Vector3 direction, float distance = 1);
        void StopDieAnimation();
    }
}
