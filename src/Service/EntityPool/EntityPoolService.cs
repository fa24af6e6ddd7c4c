/*
 * Keeps the views of other players in step with network events. A join creates a view through the
 * entity factory, stores it by id in EntitiesPool and in its chunklet bucket in
 * EntitiesInChunklets, and hooks its PositionChanged. Moves, actions, updates and removals find
 * the view by id and change it. Local player movement and enemy moves recompute nickname fog
 * visibility and the shadow condition from squared distances to the local player. A tick handler,
 * switched by CheckVisibilityNicknameViaHUD, collects nearby enemies and raises
 * TargetsForNicknameUpdated. Handlers are attached by Initialize through Subscribe and detached by
 * Release.
 */
using System;
using System.Collections.Generic;
using Planet.Controller;
using Planet.Controller.Audio;
using Planet.Controller.Entity;
using Planet.Controller.Environment;
using Planet.Enums;
using Planet.Enums.Thread;
using Planet.Model.Audio;
using Planet.Model.Environment;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Network.Multiplayer;
using Planet.Model.Options;
using Planet.Service.Friendship;
using Planet.Service.Network;
using Planet.Service.Tools;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.Tools.Map;
using Planet.View.Entity;
using protocol;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Service.EntityPool
{
    public class EntityPoolService : EntityPoolServiceBase<IEnemyView>, IEntityPoolService
    {
        /// <summary>
        /// Squared distance: 64 means an enemy within 8 units of the local player makes step
        /// sounds, checked against SquareDistanceTo in ProcessEventServiceOnEnemyMoved.
        /// </summary>
        private const float MaxEnemyStepSquareDistance = 64f;
        /// <summary>
        /// Squared distance: 256 means the shadow fog condition holds up to 16 units from the local
        /// player, inclusive.
        /// </summary>
        private const int SqrShadowDistance = 256;
        public const string EnemiesHolderName = "Entities/Enemies";

        private readonly IToolsService _toolsService;

        protected readonly IOptions Options;
        protected readonly IAudio Audio;

        protected readonly IAudioController AudioController;
        protected IPlayerController PlayerController;

        protected readonly IMap Map;
        protected readonly IRender Render;
        private readonly IFriendshipService _friendshipService;

        protected readonly IThreadController ThreadController;

        /// <summary>
        /// Raised with the enemy views whose nicknames should be shown through the HUD. An empty
        /// list is sent when HUD checking is switched off, so listeners can clear what they show.
        /// </summary>
        public event Action<List<IEnemyView>> TargetsForNicknameUpdated;

        /// <summary>
        /// Records whether ShowEnemyNicknameViaHUD is currently subscribed to the custom ticks, so
        /// the toggle never subscribes twice.
        /// </summary>
        private bool _checkVisibilityNicknameViaHUD;

        #region Enemy Entity Pool

        /// <summary>
        /// Returns the same dictionary instance as EntitiesInChunklets, so a caller that changes it
        /// changes the pool's own chunklet bookkeeping.
        /// </summary>
        public Dictionary<Vector3i, List<IEnemyView>> Enemies
        {
            get { return EntitiesInChunklets; }
        }

        /// <summary>
        /// Ids not in the pool are ignored without error.
        /// </summary>
        public void PlayBuildAnimation(long playerId)
        {
            if(!EntitiesPool.ContainsKey(playerId))
                return;

            IEnemyView enemyView = EntitiesPool[playerId];
            enemyView.DigAnimation(true);
        }

        /// <summary>
        /// The base constructor creates both dictionaries, but no event is subscribed here;
        /// Initialize must run before network events reach this pool.
        /// </summary>
        public EntityPoolService(
            [Resource("Prefabs/Entity/Entities", Name = "Entities", DontCreateDuplicates = true)]
            TestableGameObject obj, IEntityFactory entityFactory, IProcessEventService processEventService,
            IEnvironmentController environmentController, IPlayerController playerController,
            IThreadController threadController, IAudioController audioController, IMap map, IRender render,
            IFriendshipService friendshipService, IToolsService toolsService, IOptions options, IAudio audio)
            : base(obj, processEventService, environmentController, entityFactory)
        {
            PlayerController = playerController;

            ThreadController = threadController;
            AudioController = audioController;
            Map = map;
            Render = render;
            _friendshipService = friendshipService;
            _toolsService = toolsService;
            Options = options;
            Audio = audio;
        }

        /// <summary>
        /// Teardown order: listeners of TargetsForNicknameUpdated are dropped, queued enemy view
        /// tasks are cleared, and the tick handler is removed with the same interval of 10 used to
        /// subscribe it. The game object is then destroyed, and the base finally unsubscribes
        /// events and releases every pooled view.
        /// </summary>
        public override IList<IReleasable> Release()
        {
            TargetsForNicknameUpdated = null;
            ThreadController.Clear(TaskType.ProcessEventService_ControlEnemyViews);
            _toolsService.TimeController.UnsubscribeFromTicksCustom(ShowEnemyNicknameViaHUD, 10);
            Obj.Destroy();
            return base.Release();
        }

        /// <summary>
        /// Returns at once when the state is unchanged, so the tick handler is neither added twice
        /// nor removed when it was never added. After a real change, every pooled view's nickname
        /// transform is refreshed for the given camera.
        /// </summary>
        public void CheckVisibilityNicknameViaHUD(bool state, Transform mainCameraTransform)
        {
            if(state == _checkVisibilityNicknameViaHUD)
                return;

            _checkVisibilityNicknameViaHUD = state;

            if(_checkVisibilityNicknameViaHUD)
            {
                _toolsService.TimeController.SubscribeToTicksCustom(ShowEnemyNicknameViaHUD, 10);
            }
            else
            {
                _toolsService.TimeController.UnsubscribeFromTicksCustom(ShowEnemyNicknameViaHUD, 10);
                // An empty target list tells listeners that no nickname should remain on the HUD.
                OnTargetsForNicknameUpdated(new List<IEnemyView>());
            }

            UpdateEnemiesNicknameTransform(mainCameraTransform);
        }

        /// <summary>
        /// Reaches only views already pooled; views that join later read
        /// Options.EnableShadowProjector in ProcessEventServiceOnEnemyJoined.
        /// </summary>
        public virtual void SetOptionsConditionForShadow(bool state)
        {
            foreach (IEnemyView enemyView in EntitiesPool.Values)
            {
                enemyView.SetOptionsConditionForShadow(state);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// An update for an id not yet pooled is handled as a full join, so the view is created; a
        /// known id gets only the partial update of UpdateEnemy.
        /// </summary>
        private void ProcessEventServiceOnPlayerUpdated(EnemyInfo enemyInfo)
        {
            if(!EntitiesPool.TryGetValue(enemyInfo.Id, out IEnemyView enemyView))
            {
                ProcessEventServiceOnEnemyJoined(enemyInfo);
                return;
            }

            UpdateEnemy(enemyInfo, enemyView);
        }

        /// <summary>
        /// First removes the view from the bucket computed from its current position and drops that
        /// bucket if it empties. If the view is not in that bucket, every bucket is scanned and the
        /// view is taken from the first one that holds it. The view is then released to the factory
        /// and its id removed, so later events for that id find nothing.
        /// </summary>
        protected virtual void RemoveEnemy(long id)
        {
            if(!EntitiesPool.TryGetValue(id, out IEnemyView enemyView))
                return;

            Vector3i chunklet = Chunklet.ToChunkletPosition(enemyView.Enemy.Position3I);

            if(EntitiesInChunklets.ContainsKey(chunklet) && EntitiesInChunklets[chunklet].Contains(enemyView))
            {
                EntitiesInChunklets[chunklet].Remove(enemyView);

                if(EntitiesInChunklets[chunklet].Count == 0)
                    EntitiesInChunklets.Remove(chunklet);
            }
            else
            {
                foreach (var entitiesInChunklet in EntitiesInChunklets.Values)
                {
                    if(entitiesInChunklet.Remove(enemyView))
                        break;
                }
            }

            EntityFactory.Release((IReleasable) enemyView);

            EntitiesPool.Remove(id);
        }

        /// <summary>
        /// The local player's own id returns the player position; otherwise the pool is searched by
        /// Enemy.Id, and defaultPosition is returned when nothing matches.
        /// </summary>
        protected Vector3 GetLivingEntityPositionById(long id, Vector3 defaultPosition)
        {
            if(id == PlayerController.Id)
                return PlayerController.Position;

            foreach (var enemy in EntitiesPool)
            {
                if(EntitiesPool[enemy.Key].Enemy.Id == id)
                    return EntitiesPool[enemy.Key].Enemy.Position;
            }

            return defaultPosition;
        }

        /// <summary>
        /// Attaches exactly the handlers that Unsubscribe detaches; both lists must be kept in
        /// step.
        /// </summary>
        protected override void Subscribe()
        {
            PlayerController.TransformChanged += PlayerControllerOnTransformChanged;
            ProcessEventService.EnemyJoined += ProcessEventServiceOnEnemyJoined;
            ProcessEventService.EnemyRemoved += ProcessEventServiceOnEnemyRemoved;
            ProcessEventService.EnemyMoved += ProcessEventServiceOnEnemyMoved;
            ProcessEventService.EnemyActioned += ProcessEventServiceOnEnemyActioned;
            ProcessEventService.PlayerUpdated += ProcessEventServiceOnPlayerUpdated;
            _friendshipService.FriendListUpdated += FriendshipServiceOnUpdated;
            _friendshipService.FriendUpdated += FriendshipServiceOnFriendUpdated;
        }

        protected override void Unsubscribe()
        {
            PlayerController.TransformChanged -= PlayerControllerOnTransformChanged;
            ProcessEventService.EnemyJoined -= ProcessEventServiceOnEnemyJoined;
            ProcessEventService.EnemyRemoved -= ProcessEventServiceOnEnemyRemoved;
            ProcessEventService.EnemyMoved -= ProcessEventServiceOnEnemyMoved;
            ProcessEventService.EnemyActioned -= ProcessEventServiceOnEnemyActioned;
            ProcessEventService.PlayerUpdated -= ProcessEventServiceOnPlayerUpdated;
            _friendshipService.FriendListUpdated -= FriendshipServiceOnUpdated;
            _friendshipService.FriendUpdated -= FriendshipServiceOnFriendUpdated;
        }

        /// <summary>
        /// Each field works as optional: SkinId of -1, or a null IsBurning, StatusEffectsList,
        /// Armor or Item, leaves that part of the view as it was, so partial updates keep older
        /// state. The view's Update runs in every case.
        /// </summary>
        protected virtual void UpdateEnemy(EnemyInfo enemyInfo, IEnemyView enemyView)
        {
            if(enemyInfo.SkinId != -1)
                enemyView.SetSkin(enemyInfo.SkinId);
            if(enemyInfo.IsBurning != null)
                enemyView.BurningParticle((bool) enemyInfo.IsBurning);

            if(enemyInfo.StatusEffectsList != null)
                UpdateEnemyStatusEffects(enemyInfo.Id, enemyInfo.StatusEffectsList);

            if(enemyInfo.Armor != null)
                enemyView.SetArmor(enemyInfo.Armor);

            if(enemyInfo.Item != null)
            {
                // The new item is stored on the model before the ChangeItem action is triggered on
                // the view.
                enemyView.Enemy.CurrentItem = enemyInfo.Item;
                enemyView.Action(ActionType.ChangeItem);
            }

            enemyView.Update();
        }

        /// <summary>
        /// Rebuilds the effects from scratch: running effects are stopped, a dead view stops there,
        /// and the renderer is switched back on. An Invisibility entry hides the renderer again,
        /// yet the potion color from the whole list is still played. An empty or null list leaves
        /// no effects and the renderer on.
        /// </summary>
        private void UpdateEnemyStatusEffects(long id, List<pStatusEffect> currentEffects)
        {
            if(!EntitiesPool.ContainsKey(id))
                return;

            IEnemyView enemyView = EntitiesPool[id];
            enemyView.StopStatusEffect();

            if(enemyView.Dead)
                return;

            enemyView.EnableRenderer(true);

            if(currentEffects == null || currentEffects.Count == 0)
                return;

            for (int i = 0; i < currentEffects.Count; i++)
            {
                if(currentEffects[i].type == pStatusEffectType.Invisibility)
                {
                    enemyView.EnableRenderer(false);
                    break;
                }
            }


            enemyView.PlayStatusEffectWithColor(enemyView.CalcPotionLiquidColor(currentEffects));
        }

        /// <summary>
        /// Collects chunklet positions from a Bounds3i of extent 1 around the player's chunklet,
        /// looks up each bucket, and keeps only enemies whose MaxiDistance to the player's block
        /// position is at most 1. The list, even when empty, is always sent to listeners.
        /// </summary>
        private void ShowEnemyNicknameViaHUD()
        {
            var result = new List<IEnemyView>();
            var chunklet = Chunklet.ToChunkletPosition(PlayerController.Position3I);
            var moveToEntities = new List<Vector3i>();
            var bounds = new Bounds3i(chunklet, 1);

            bounds.GetVectorsIntoList(ref moveToEntities);

            for (int i = 0; i < moveToEntities.Count; i++)
            {
                if(!Enemies.TryGetValue(moveToEntities[i], out var entityViews))
                    continue;

                for (int j = 0; j < entityViews.Count; j++)
                {
                    IEnemyView enemyView = entityViews[j];

                    if(enemyView == null)
                        continue;

                    if(Vector3i.MaxiDistance(enemyView.Enemy.Position3I, PlayerController.Position3I) <= 1)
                        result.Add(enemyView);
                }
            }

            OnTargetsForNicknameUpdated(result);
        }

        private void UpdateEnemiesNicknameTransform(Transform mainCameraTransform)
        {
            foreach (IEnemyView enemyView in EntitiesPool.Values)
            {
                enemyView.UpdateNicknameTransform(mainCameraTransform);
            }
        }

        #endregion

        #region FriendshipService

        /// <summary>
        /// Users not in the pool are ignored. The stored EnemyInfo is changed in place and the
        /// view's Update is then called to show the change. The log text is built inside a lambda.
        /// </summary>
        private void FriendshipServiceOnFriendUpdated(pUserInfo userInfo, bool notify)
        {
            if(EntitiesPool.ContainsKey(userInfo.id))
            {
                EnemyInfo enemyInfo = EntitiesPool[userInfo.id].Enemy.Info;

                enemyInfo.FriendshipStatus = _friendshipService.GetFriendshipStatus(userInfo.id);
                enemyInfo.IsOnline = userInfo.status == pUserStatus.Online;
                enemyInfo.SkinId = userInfo.skin;

                EntitiesPool[userInfo.id].Update();

                SLogger.Log(SLogger.LogComponents.Friendship,
                    () => $"FriendshipServiceOnFriendUpdated [id: {enemyInfo.Id}, nickname: {enemyInfo.Name} skin: {enemyInfo.SkinId}, is online: {enemyInfo.IsOnline}]");
            }
        }

        /// <summary>
        /// Only the friendship status is recomputed here; online state and skin change only through
        /// FriendshipServiceOnFriendUpdated.
        /// </summary>
        private void FriendshipServiceOnUpdated()
        {
            foreach (var enemy in EntitiesPool)
            {
                var info = enemy.Value.Enemy.Info;
                info.FriendshipStatus = _friendshipService.GetFriendshipStatus(info.Id);
                enemy.Value.Update();
            }
        }


        #endregion

        #region Main

        /// <summary>
        /// Overload that reads the position from the entity's own Position3I; views that are not
        /// initialized are skipped before the base lookup.
        /// </summary>
        protected void ChangeEntityLightLevel(IMapEntityView mapEntityView, bool forceChange = false)
        {
            if(!mapEntityView.IsInitialized)
                return;

            Vector3i pos = mapEntityView.MapEntity.Position3I;
            base.ChangeEntityLightLevel(mapEntityView, pos, forceChange);
        }

        /// <summary>
        /// PositionChanged handler attached to each joined enemy view. Light and shadow are
        /// refreshed on every move, but the bucket changes only when the move crosses into another
        /// chunklet and the view is in the old bucket. For example, a move from chunklet A to B
        /// removes the view from A, deletes A if it is now empty, and appends it to B, creating B
        /// if needed.
        /// </summary>
        protected virtual void EntityViewOnPositionChanged(IMapEntityView entityView, Vector3i lastPosition)
        {
            ChangeEntityLightLevel(entityView);

            var enemy = (IEnemyView) entityView;
            UpdateShadow(enemy, entityView.GetPosition());

            Vector3i oldChunklet = Chunklet.ToChunkletPosition(lastPosition);
            Vector3i newChunklet = Chunklet.ToChunkletPosition(enemy.Enemy.Position3I);

            if((newChunklet != oldChunklet) && EntitiesInChunklets.ContainsKey(oldChunklet) &&
               EntitiesInChunklets[oldChunklet].Contains(enemy))
            {
                // Visibility is rechecked only while renderers are enabled, so the view is not
                // switched on while rendering is globally off.
                if(EntityRenderersEnabled)
                    enemy.CheckVisibility();

                EntitiesInChunklets[oldChunklet].Remove(enemy);

                if(EntitiesInChunklets[oldChunklet].Count == 0)
                    EntitiesInChunklets.Remove(oldChunklet);

                if(EntitiesInChunklets.ContainsKey(newChunklet))
                    EntitiesInChunklets[newChunklet].Add(enemy);
                else
                    EntitiesInChunklets.Add(newChunklet, new List<IEnemyView>(){enemy});
            }
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// Actions are dropped for unknown or dead views and while renderers are disabled;
        /// StartAiming also plays the bow-pulling sound at the options volume.
        /// </summary>
        private void ProcessEventServiceOnEnemyActioned(long id, ActionType actionType)
        {
            EntitiesPool.TryGetValue(id, out IEnemyView enemyView);

            if(!EntityRenderersEnabled || ReferenceEquals(enemyView, null) || enemyView.Dead)
                return;

            enemyView.Action(actionType);

            if(actionType == ActionType.StartAiming)
                enemyView.PlaySound(Audio.PullingBow, Options.SoundVolume);
        }

        /// <summary>
        /// The new view is created and initialized first. If the id is already pooled, the old view
        /// is removed through RemoveEnemy before the new one is added, so Dictionary.Add does not
        /// throw on a duplicate join.
        /// </summary>
        private void ProcessEventServiceOnEnemyJoined(EnemyInfo enemyInfo)
        {
            enemyInfo.FriendshipStatus = _friendshipService.GetFriendshipStatus(enemyInfo.Id);

            IEnemyView enemyView = EntityFactory.CreateEnemy();

            enemyView.Init(enemyInfo);
            enemyView.SetOptionsConditionForShadow(Options.EnableShadowProjector);
            
            if(EntitiesPool.ContainsKey(enemyInfo.Id))
                RemoveEnemy(enemyInfo.Id);

            EntitiesPool.Add(enemyInfo.Id, enemyView);

            Vector3i chunklet = Chunklet.ToChunkletPosition(enemyView.Enemy.Position3I);

            if(EntitiesInChunklets.ContainsKey(chunklet))
                EntitiesInChunklets[chunklet].Add(enemyView);
            else
                EntitiesInChunklets.Add(chunklet, new List<IEnemyView>(){enemyView});

            enemyView.PositionChanged += EntityViewOnPositionChanged;

            ChangeEntityLightLevel(enemyView);

            // The view is hidden while renderers are off or when Alive is explicitly false; a null
            // Alive counts as alive and gets a visibility check.
            if((!EntityRenderersEnabled) || enemyInfo.Alive != null && !(bool)enemyInfo.Alive)
                enemyView.Enabled = false;
            else
                enemyView.CheckVisibility();

            // Runs after the view is in EntitiesPool, because UpdateEnemyStatusEffects finds the
            // view by id and would return without doing anything otherwise.
            UpdateEnemy(enemyInfo, enemyView);
        }

        /// <summary>
        /// Does nothing unless the local player entered another block; then every view gets its
        /// nickname fog flag and shadow condition recomputed from the new distance.
        /// </summary>
        protected virtual void PlayerControllerOnTransformChanged(Vector3 at, float yaw, float pitch, long movedAtTime,
            bool changedBlock, bool? isLanding, pMovementType? movementType)
        {
            if(!changedBlock)
                return;

            foreach (IEnemyView view in EntitiesPool.Values)
            {
                var distance = PlayerController.Position.SquareDistanceTo(view.Transform.Position);
                view.SetNickNameTextVisible(NicknameVisibilityConditions.NotInFog,
                    (distance < Render.FogStartSquareDistance));

                UpdateShadow(view, view.Transform.Position);
            }
        }

        /// <summary>
        /// For example, a view 15 units away gives 225, which is at most 256, so the shadow
        /// condition is true; at 17 units, 289 makes it false.
        /// </summary>
        protected void UpdateShadow(IMapEntityView shadowView, Vector3 postition)
        {
            shadowView.SetFogConditionForShadow(
                (PlayerController.Position.SquareDistanceTo(postition) <= SqrShadowDistance));
        }

        private void ProcessEventServiceOnEnemyMoved(long id, pMapPosition pMapPosition, bool isInstant,
            pMovementType movementType)
        {
            if(!EntitiesPool.TryGetValue(id, out IEnemyView enemyView))
                return;

            Vector3 position = Chunk.ToWorldPosition(pMapPosition);

            if(enemyView.IsDestroyed)
                return;

            Vector3 rotation = new Vector3(pMapPosition.pitch * 1.4055399f,
                pMapPosition.yaw * 1.4055399f);

            enemyView.Enemy.IsSneaking = movementType == pMovementType.LowMovement;
            // Disabled renderers make the move behave as though it were instant.
            enemyView.MoveTo(position, rotation, isInstant || !EntityRenderersEnabled);
            enemyView.Enemy.SetServerPosition(pMapPosition);

            var square = PlayerController.Position.SquareDistanceTo(position);

            enemyView.SetNickNameTextVisible(NicknameVisibilityConditions.NotInFog,
                (square < Render.FogStartSquareDistance));

            // A step sound plays only when the enemy is within 8 units and not moving with
            // LowMovement. The block sampled is 0.1 below the enemy position, and a block id of 0
            // plays nothing.
            if(square < MaxEnemyStepSquareDistance && !enemyView.Enemy.IsSneaking)
            {
                BlockData data =
                    Map.GetBlockData(Vector3i.Unity2MapPosition(position - new Vector3(0, 0.1f, 0)));

                if(data.Id != 0)
                    AudioController.PlayEnemyStep(id, data.Id, position);
            }
        }

        private void ProcessEventServiceOnEnemyRemoved(long id)
        {
            RemoveEnemy(id);
        }

        /// <summary>
        /// Does nothing when no listener is attached.
        /// </summary>
        private void OnTargetsForNicknameUpdated(List<IEnemyView> targets)
        {
            TargetsForNicknameUpdated?.Invoke(targets);
        }

        #endregion
    }
}
