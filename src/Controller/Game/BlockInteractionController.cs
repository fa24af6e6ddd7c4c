using System;
using System.Collections.Generic;
using Planet.Controller.Entity;
using Planet.Controller.SFX;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Map.Item;
using Planet.Model.Map.Item.Data;
using Planet.Service.Friendship;
using Planet.Service.Map;
using Planet.Service.Network;
using Planet.Service.Tools;
using Planet.Service.UserInput;
using Planet.Tools.Map;
using Planet.View.Game;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Controller.Game
{
    /// <summary>
    /// Turns the player's touches on the world into block actions. The target is the block the
    /// touch's ray meets within reach. A held touch digs the block out once the current tool's dig
    /// time has passed; a tap opens, uses or builds on the block. Blocks of the spawn zone and of
    /// other players' rented chunks are refused. Bow, thrown items, the fishing hook and food go
    /// through the player.
    /// </summary>
    public class BlockInteractionController : IBlockInteractionController
    {
        /// <summary>
        /// The block that plays a rewarded video, which cannot be dug in battle.
        /// </summary>
        private const byte TvBlockId = 200;
        private const float MaxArrowSpeed = 60f;
        private const float ThrowSpeed = 30f;
        private const float HookSpeed = 20f;

        private readonly IBlockInteractionView _view;
        private readonly IPlayerController _playerController;
        private readonly IMap _map;
        private readonly IBlockSet _blockSet;
        private readonly IBlockDataFactory _blockDataFactory;
        private readonly IRayBoxCollisionService _rayBoxCollisionService;
        private readonly IBlocksProcessService _blocksProcessService;
        private readonly IProcessActionService _processActionService;
        private readonly IBlockSfxController _blockSfxController;
        private readonly IFriendshipService _friendshipService;
        private readonly IToolsService _toolsService;

        private Vector3i? _selectedPosition;
        private Vector3i? _digPosition;
        private float _digStartTime;
        private float _eatTime;

        public BlockInteractionController(IBlockInteractionView view, IPlayerController playerController, IMap map, IBlockSet blockSet,
            IBlockDataFactory blockDataFactory, IRayBoxCollisionService rayBoxCollisionService, IBlocksProcessService blocksProcessService,
            IProcessActionService processActionService, IBlockSfxController blockSfxController, IFriendshipService friendshipService,
            IToolsService toolsService)
        {
            _view = view;
            _playerController = playerController;
            _map = map;
            _blockSet = blockSet;
            _blockDataFactory = blockDataFactory;
            _rayBoxCollisionService = rayBoxCollisionService;
            _blocksProcessService = blocksProcessService;
            _processActionService = processActionService;
            _blockSfxController = blockSfxController;
            _friendshipService = friendshipService;
            _toolsService = toolsService;

            _playerController.ShootWithBow += PlayerControllerOnShootWithBow;
        }

        public event Action<bool> Selected;
        public event Action<float> DigFinished;
        public event Action<Block, Vector3i> OpenEntity;
        public event Action<byte> BlockDestroyed;
        public event Action<IChunk> DigStarted;
        public event Action<IChunk> BuiltOnChunk;

        private float InteractionDistance
        {
            get { return _toolsService.SetupProtocolSettings.InteractionDistance; }
        }

        /// <summary>
        /// Whether the targeted block may be changed, and where.
        /// </summary>
        public ProcessBlockResult GetChunkRentStatus(Vector2 fingerPosition)
        {
            Vector3i? target = GetTarget(fingerPosition);
            return target.HasValue ? GetModifyResult(target.Value) : ProcessBlockResult.Failed;
        }

        public void DigStart(Vector2 fingerPosition)
        {
            Vector3i? target = GetTarget(fingerPosition);
            if (!target.HasValue)
            {
                return;
            }
            StartDig(target.Value, fingerPosition);
        }

        public void DigStop()
        {
            _digPosition = null;
            _blockSfxController.DigStop();
            _view.HideBlockHighlighting();
        }

        /// <summary>
        /// Called on every tick of a held touch. The block goes once the touch has dug as long as
        /// the tool needs for it; the touch moving to another block starts that one over.
        /// </summary>
        public ProcessBlockResult TryRemoveBlock(Vector2 fingerPosition, DigEventArgs digEventArgs)
        {
            Vector3i? target = GetTarget(fingerPosition);
            if (!target.HasValue)
            {
                return ProcessBlockResult.Failed;
            }

            Vector3i position = target.Value;
            ProcessBlockResult result = GetModifyResult(position);
            if (result == ProcessBlockResult.SpawnZone || result == ProcessBlockResult.RentedChunk)
            {
                return result;
            }

            BlockData blockData = _map.GetBlockData(position);
            Block block = _blockSet[blockData.Id];
            if (block == null || blockData.IsEmpty || blockData.IsIndestructible || !block.IsBlockBreakable)
            {
                return ProcessBlockResult.Failed;
            }
            if (blockData.Id == TvBlockId && _friendshipService != null && _friendshipService.IsInBattle)
            {
                return ProcessBlockResult.DigTvBlockInBattleMode;
            }

            float digStart = Mathf.Max(digEventArgs.TimeDigStart, _digStartTime);
            if (!_digPosition.HasValue || _digPosition.Value != position)
            {
                StartDig(position, fingerPosition);
                digStart = _digStartTime;
            }

            float breakTime = _playerController.GetCurrentToolDigTime(block);
            if (Time.time - digStart < breakTime)
            {
                _blockSfxController.ItemOnHitTargetBlock(_playerController.EyePosition, InteractionDistance);
                return result;
            }

            block.BreakBlock(_map, _blocksProcessService, position);
            _blockSfxController.ShowCrashParticles(Vector3i.Map2UnityPosition(position), block, blockData.Metadata, Color.white);
            _digPosition = null;
            _view.HideBlockHighlighting();
            if (BlockDestroyed != null)
            {
                BlockDestroyed(blockData.Id);
            }
            if (DigFinished != null)
            {
                DigFinished(Time.time);
            }
            return result;
        }

        /// <summary>
        /// A tap on a block: a block with a window opens it, an interactive block (door, lever)
        /// is used, the item in hand is used on it if it can be, and a block in hand is built
        /// against the face that was tapped.
        /// </summary>
        public ProcessBlockResult Build(Vector2 fingerPosition)
        {
            Ray ray = _playerController.ScreenPointToRay(fingerPosition);
            Vector3i? hitPosition;
            Vector3i? outPosition;
            Vector3? intersection;
            _rayBoxCollisionService.Raycast(ray, out hitPosition, out outPosition, out intersection);
            if (!hitPosition.HasValue || !outPosition.HasValue || !intersection.HasValue)
            {
                return ProcessBlockResult.Failed;
            }

            BlockData hitData = _map.GetBlockData(hitPosition.Value);
            Block hitBlock = _blockSet[hitData.Id];
            if (hitBlock == null)
            {
                return ProcessBlockResult.Failed;
            }

            // The workbench opens the crafting window, as blocks with a window of their own do.
            if (hitBlock.CanBeOpen || hitBlock.Id == BlockFactory.WorkBenchId)
            {
                if (OpenEntity != null)
                {
                    OpenEntity(hitBlock, hitPosition.Value);
                }
                return ProcessBlockResult.Success;
            }

            ProcessBlockResult result = GetModifyResult(hitPosition.Value);
            if (hitBlock.IsInteractive)
            {
                if (result == ProcessBlockResult.SpawnZone || result == ProcessBlockResult.RentedChunk)
                {
                    return result;
                }
                hitBlock.OnBlockActivated(_map, _blocksProcessService, hitPosition.Value, hitData, GetPlayerDirection());
                _processActionService.UseBlockAction(Chunk.ToLocalPosition(hitPosition.Value), Chunk.ToChunkPosition(hitPosition.Value));
                return result;
            }

            ItemStack itemStack = _playerController.CurrentItem;
            if (itemStack == null || itemStack.Item == null)
            {
                return ProcessBlockResult.Failed;
            }

            CardinalDirections side = _rayBoxCollisionService.GetBlockSide(intersection.Value, hitPosition.Value);
            Block blockInHand = itemStack.Item.BlockId < byte.MaxValue ? _blockSet[itemStack.Item.BlockId] : null;
            if (itemStack.Item.Use(itemStack, blockInHand, side, hitPosition.Value, outPosition.Value, _map, _blockDataFactory,
                _playerController, _blocksProcessService, _blockSet))
            {
                return result;
            }
            if (blockInHand == null || !blockInHand.IsValid)
            {
                return ProcessBlockResult.Failed;
            }

            result = GetModifyResult(outPosition.Value);
            if (result == ProcessBlockResult.SpawnZone || result == ProcessBlockResult.RentedChunk)
            {
                return result;
            }
            // A block item that did not place its block refused it (no room, or the player's own cell).
            if (itemStack.Item is ItemBlock)
            {
                return ProcessBlockResult.Failed;
            }
            if (!blockInHand.CanBePlaced(_map, side, hitPosition.Value))
            {
                return ProcessBlockResult.Failed;
            }

            CardinalDirections direction = blockInHand.IsPlacedRelativePlayer() ? GetPlayerDirection() : side;
            BlockMetadata metadata = blockInHand.GetMetadata(direction, _map, outPosition.Value);
            _blocksProcessService.PutBlockData(blockInHand.Id, metadata.DataLo, outPosition.Value);
            if (BuiltOnChunk != null)
            {
                BuiltOnChunk(_map.GetChunk(Chunk.ToChunkPosition(outPosition.Value)));
            }
            return result;
        }

        /// <summary>
        /// Shows the cursor on the block under the touch, or hides it; Selected tells whether the
        /// block is another one than before.
        /// </summary>
        public void HighlightBlock(bool state, Vector2 fingerPosition)
        {
            if (!state)
            {
                _selectedPosition = null;
                _view.HideBlockHighlighting();
                return;
            }

            Vector3i? target = GetTarget(fingerPosition);
            if (!target.HasValue)
            {
                _selectedPosition = null;
                _view.HideBlockHighlighting();
                return;
            }

            bool isNewBlock = !_selectedPosition.HasValue || _selectedPosition.Value != target.Value;
            _selectedPosition = target;
            _view.HighlightBlock(target.Value);
            if (Selected != null)
            {
                Selected(isNewBlock);
            }
        }

        public void StartChargingBow()
        {
            _playerController.BowAnimation();
        }

        /// <summary>
        /// Lets the arrow go if the bow has been drawn long enough; the player reports the shot.
        /// </summary>
        public void TryToLaunchArrow()
        {
            if (_playerController.IsBowReadyToFire)
            {
                _playerController.TryToLaunchArrow();
            }
        }

        public void TryToThrowItem()
        {
            if (!_playerController.IsThrowableItemInHand)
            {
                return;
            }
            _playerController.ThrowAnimation();
            Shoot(ThrowSpeed);
        }

        public void EatingStart(float eatTime)
        {
            _eatTime = eatTime;
            _playerController.EatingStart();
        }

        public void EatingStop()
        {
            _playerController.EatingStop();
        }

        /// <summary>
        /// Eats the food in hand once the touch has been held for the eating time.
        /// </summary>
        public void TryToEatFood(DigEventArgs eatEventArgs)
        {
            if (!_playerController.ItemCanBeEaten || Time.time - eatEventArgs.TimeDigStart < _eatTime)
            {
                return;
            }
            _processActionService.ConsumeHandItemAction();
            _playerController.EatingStop();
            if (DigFinished != null)
            {
                DigFinished(Time.time);
            }
        }

        public void TryCastHook()
        {
            _playerController.CastHook(true, true);
            Shoot(HookSpeed);
        }

        public void UpdateBlockSfxMaterial(Material material)
        {
            _blockSfxController.UpdateMaterial(material);
        }

        public IList<IReleasable> Release()
        {
            _playerController.ShootWithBow -= PlayerControllerOnShootWithBow;
            Selected = null;
            DigFinished = null;
            OpenEntity = null;
            BlockDestroyed = null;
            DigStarted = null;
            BuiltOnChunk = null;
            return new List<IReleasable> { _view, _blockSfxController };
        }

        private void StartDig(Vector3i position, Vector2 fingerPosition)
        {
            BlockData blockData = _map.GetBlockData(position);
            Block block = _blockSet[blockData.Id];
            if (block == null)
            {
                return;
            }
            _digPosition = position;
            _digStartTime = Time.time;
            _view.HighlightBlock(position, _playerController.GetCurrentToolDigTime(block), true);
            _blockSfxController.DigStart(_playerController.ScreenPointToRay(fingerPosition));
            _processActionService.HandAction(ActionType.HoldStart);
            if (DigStarted != null)
            {
                DigStarted(_map.GetChunk(Chunk.ToChunkPosition(position)));
            }
        }

        private Vector3i? GetTarget(Vector2 fingerPosition)
        {
            return _rayBoxCollisionService.Raycast(true, _playerController.ScreenPointToRay(fingerPosition), _playerController.InteractionLength);
        }

        /// <summary>
        /// Blocks of the spawn zone and of chunks rented by others cannot be changed.
        /// </summary>
        private ProcessBlockResult GetModifyResult(Vector3i position)
        {
            IChunk chunk = _map.GetChunk(Chunk.ToChunkPosition(position));
            switch (chunk.RentStatus)
            {
                case ChunkRentStatus.SpawnZone:
                    return ProcessBlockResult.SpawnZone;
                case ChunkRentStatus.RentedByOtherPlayer:
                    return ProcessBlockResult.RentedChunk;
                case ChunkRentStatus.RentedByCurrentPlayer:
                case ChunkRentStatus.BonusChunk:
                    return ProcessBlockResult.SuccessInMyChunk;
                default:
                    return ProcessBlockResult.Success;
            }
        }

        /// <summary>
        /// The side the player faces, from the yaw of the player's direction.
        /// </summary>
        private CardinalDirections GetPlayerDirection()
        {
            float angle = Mathf.Repeat(_playerController.PlayerDirectionYaw, 360f);
            if (angle >= 315f || angle < 45f)
            {
                return CardinalDirections.North;
            }
            if (angle < 135f)
            {
                return CardinalDirections.East;
            }
            return angle < 225f ? CardinalDirections.South : CardinalDirections.West;
        }

        private void PlayerControllerOnShootWithBow(float power)
        {
            Shoot(MaxArrowSpeed * Mathf.Clamp01(power));
        }

        /// <summary>
        /// Sends a projectile from the player's eyes along the look direction at the given speed.
        /// </summary>
        private void Shoot(float speed)
        {
            Vector3 direction = _playerController.Camera.Forward.normalized;
            Vector3 eyePosition = _playerController.EyePosition;
            Vector2i chunkPosition = Chunk.ToChunkPosition(Vector3i.Unity2MapPosition(eyePosition));
            // Angles go over the network in bytes: a full turn is 256.
            float yaw = Mathf.Atan2(direction.x, direction.z);
            float pitch = Mathf.Asin(-direction.y);
            _processActionService.ShootAction(chunkPosition, chunkPosition.ToLocalPosition(eyePosition),
                (byte) Mathf.RoundToInt(yaw * 256f / (2f * Mathf.PI)), (byte) Mathf.RoundToInt(pitch * 256f / (2f * Mathf.PI)),
                direction * speed);
        }
    }
}
