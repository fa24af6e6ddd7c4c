/*
 * Takes server messages that have already been parsed, through its Process methods, and raises
 * them again as C# events for the rest of the client. Before raising, many handlers rewrite chunk
 * positions in the incoming objects in place through the shared coordinate offset service. The
 * join and rejoin handlers initialize that service from the player's chunk position, and later
 * handlers convert through the same service. Most failure messages go through
 * ProcessActionFailedEvent. It logs the failure, raises the generic ActionFailed event and may
 * send a problem report filtered by SkipAction. For three session-level errors it returns true,
 * and callers then skip their own specific failure event. Every handler checks for subscribers
 * before raising, and several also skip the coordinate conversion when nobody listens.
 */
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Model.Network.Multiplayer;
using Planet.Model.Network.Protobuf.Event;
using Planet.Service.Tools;
using Planet.Tools;
using Planet.Tools.Map;
using protocol;
using System;
using System.Collections.Generic;

namespace Planet.Service.Network
{
    public class ProcessEventService : IProcessEventService
    {
        #region Events

        /// <summary>
        /// Subscribers receive the same objects that were passed to the Process methods, so they
        /// see any chunk positions those methods rewrote in place. Only this class can invoke these
        /// field-like events, because C# lets only the declaring type raise them.
        /// </summary>
        public event Action<long> PlayerDead;
        public event Action<ActionError, pMessage.Type> ActionFailed;
        public event Action<pBlockEntity> BlockEntityOpened;
        public event Action<pBlockEntity> BlockEntityUpdated;
        public event Action<pBonusGrantedEvent> BonusGrantedEvent;
        public event Action<ActionError> ChatFailedEventReceived;
        public event Action<pPlayer, string> ChatMessageReceived;
        public event Action<Vector2i, pChunkDataEvent> ChunkDataEvent;
        public event Action<ActionError> CleanupRentedChunksFailed;
        public event Action CleanupRentedChunksSucceeded;
        public event Action<ActionError> CraftingFailed;
        public event Action CraftingSucceeded;
        public event Action<long, ActionType> EnemyActioned;
        public event Action<EnemyInfo> EnemyJoined;
        public event Action<long, pMapPosition, bool, pMovementType> EnemyMoved;
        public event Action<long> EnemyRemoved;
        public event Action<EnemyInfo> PlayerUpdated;
        public event Action EntityClosed;
        public event Action<long, long, bool, pDamageType> EntityDamaged;
        public event Action<ActionError, long, int> ExchangeFailedEvent;
        public event Action<long> ExchangeSucceededEvent;
        public event Action<pExplosionEvent> Explosion;
        public event Action<List<pRentedChunk>> RentedChunksUpdated;
        public event Action<pSplashEvent> Splash;
        public event Action<pWeatherState> WeatherUpdated;
        public event Action<pChunkPosition, bool> BulkBlockUpdates;
        public event Action<List<int>, List<pItemStack>, bool> InventoryUpdated;
        public event Action<int, pItemStack> PrivateChestUpdated;
        public event Action<long, long> ItemPickedUp;
        public event Action<ActionError, long> ItemPickUpFailed;
        public event Action<ActionError> JoinMapFailed;
        public event Action<pPlayer, long> JoinMapSucceeded;
        public event Action<ActionError> LeaveMapFailed;
        public event Action<ActionError, long> LoginFailed;
        public event Action<pUserAccount, long> LoginSucceeded;
        public event Action LogoutSucceeded;
        public event Action<pMapEntityUpdatedEvent> MapEntityUpdated;
        public event Action<long> MapEntityRemoved;
        public event Action<bool> MapLeft;
        public event Action<pPlayer, List<pChunkPosition>, long> MapRejoined;
        public event Action<BlockInfo, long> ModifiedBlock;
        public event Action<pShopDataEvent> ShopDataEvent;
        public event Action<ActionError> MoveInventoryItemFailed;
        /// <summary>
        /// Unlike the other events, adding a handler here drops every handler added before it. At
        /// most one listener receives notification messages at a time.
        /// </summary>
        public event Action<string> NotificationMessage
        {
            add
            {
                // Clearing the delegate before combining is what keeps a single listener. Without
                // this line, handlers would pile up as they do on the other events.
                _notificationMessage = null;
                _notificationMessage += value;
            }
            remove
            {
                // Removing a handler that is no longer the current one leaves the stored delegate
                // unchanged, because subtracting a delegate that is not in the list does nothing.
                _notificationMessage -= value;
            }
        }
        public event Action<ActionError> OpenBlockEntityFailed;
        public event Action PingReceived;
        public event Action<pMapPosition> PlayerMoveFailedReceived;
        public event Action<bool> PortalStatusEvent;
        public event Action<pMapPosition> PositionChangedEventReceived;
        public event Action<List<pInapp>> ProductsUpdated;
        public event Action<ActionError, string, bool> PurchaseFailed;
        public event Action<string, List<int>> PurchaseSucceeded;
        public event Action<ActionError> PutBlockFailedEvent;
        public event Action<ActionError, List<string>> RegisterFailed;
        public event Action<pLoginCredentials> RegisterSucceeded;
        public event Action<pRemoteLogoutReason> RemoteLogout;
        public event Action<ActionError> RentChunksFailed;
        public event Action RentChunksSucceeded;
        public event Action<ActionError> RestoreSessionFailed;
        public event Action<pUserAccount, bool, long> RestoreSessionSucceeded;
        public event Action<long> RewardActivitySucceeded;
        public event Action<ActionError> SetChunkTitleFailed;
        public event Action SetChunkTitleSucceeded;
        public event Action<ActionError, string> SetupProtocolFailed;
        public event Action<pProtocolSettings> SetupProtocolSucceeded;
        public event Action<pRoom> RoomUpdated;
        public event Action<ActionError, List<pChunkPosition>> SubscribeChunksFailed;
        public event Action<ActionError> TeleportFailed;
        public event Action<pMapPosition> TeleportSucceeded;
        public event Action<pPlayer> MyPlayerUpdated;
        public event Action<long> UpdateTickEventReceived;
        public event Action<ActionError> UseBlockFailed;
        public event Action<pUserAccount> UserAccountUpdated;
        public event Action<string, string> NicknameCorrected;
        public event Action<pUserInfo> FriendshipRequest;
        public event Action<pUserInfo, bool> FriendshipReply;
        public event Action<pFriend, bool> FriendUpdated;
        public event Action<pUserInfo> FriendshipCancelled;
        public event Action<long, string> FriendChat;
        public event Action<List<pFriend>> FriendList;
        public event Action<List<pUserInfo>> FindUserSucceeded;
        public event Action<pMessage.Type> ActionSucceeded;
        public event Action<List<pPlayer>> PlayerListEvent;
        public event Action<pRoomListType,List<pRoom>> RoomList;

        #endregion

        /// <summary>
        /// Backing delegate for the custom NotificationMessage event, invoked by
        /// ProcessNotificationMessageEvent. It holds one handler at most and is null when nobody is
        /// attached.
        /// </summary>
        private Action<string> _notificationMessage;
        /// <summary>
        /// Supplies CoordinatesOffsetService, which every position-converting handler in this class
        /// calls to map server chunk positions into client-side coordinates.
        /// </summary>
        private readonly IToolsService _toolsService;

        /// <summary>
        /// The tools service is stored without a null check. A null argument fails only later, at
        /// the first handler that reaches CoordinatesOffsetService.
        /// </summary>
        public ProcessEventService(IToolsService toolsService)
        {
            _toolsService = toolsService;
        }

        #region Multiplayer Events

        /// <summary>
        /// The friend handlers from here through ProcessFindUserSucceededEvent forward unchanged to
        /// private On helpers, which raise the matching event if anyone subscribed. They convert no
        /// positions.
        /// </summary>
        public void ProcessFriendshipRequestEvent(pUserInfo source)
        {
            OnFriendshipRequest(source);
        }

        public void ProcessFriendshipReplyEvent(pUserInfo source, bool isAccepted)
        {
            OnFriendshipReply(source,isAccepted);
        }

        public void ProcessFriendUpdatedEvent(pFriend source, bool showAlert)
        {
            OnFriendUpdated(source,showAlert);
        }

        public void ProcessFriendshipCancelledEvent(pUserInfo source)
        {
            OnFriendshipCancelled(source);
        }

        public void ProcessFriendChatEvent(long sourceUserId, string message)
        {
            OnFriendChat(sourceUserId, message);
        }

        public void ProcessFriendListEvent(List<pFriend> list)
        {
            OnFriendList(list);
        }

        public void ProcessFindUserSucceededEvent(List<pUserInfo> result)
        {
            OnFindUserSucceeded(result);
        }
        
        /// <summary>
        /// Rented chunk records are forwarded as received, with no coordinate conversion.
        /// </summary>
        public void ProcessRentedChunksEvent(List<pRentedChunk> rentedChunks)
        {
            OnRentedChunksUpdated(rentedChunks);
        }

        /// <summary>
        /// Converts every player's chunk position in place before the subscriber check. The
        /// caller's list therefore holds offset coordinates afterwards even when nobody listens to
        /// PlayerListEvent.
        /// </summary>
        public void ProcessPlayerListEvent(List<pPlayer> players)
        {
            foreach (var pPlayer in players)
            {
                // Each entry must carry a position, because position is dereferenced without a
                // null check. ProcessPlayerUpdatedEvent and ProcessMyPlayerUpdatedEvent do check
                // for null.
                pPlayer.position.chunk_position = _toolsService.CoordinatesOffsetService.ApplyOffset(pPlayer.position.chunk_position);
                
            }

            if (PlayerListEvent != null)
                PlayerListEvent(players);
        }
        /// <summary>
        /// Delegates to the public OnRoomUpdated, which does the subscriber check.
        /// </summary>
        public void ProcessRoomUpdatedEvent(pRoom room)
        {
           OnRoomUpdated(room);
        }

        /// <summary>
        /// Shop data is republished unchanged; none of its fields is converted.
        /// </summary>
        public void ProcessShopDataEvent(pShopDataEvent @event)
        {
            if (ShopDataEvent != null)
                ShopDataEvent(@event);
        }
        #endregion

        #region Service Implementation

        #region Network actions
        
        /// <summary>
        /// Shared failure path used by most failed handlers in this class. It logs, raises
        /// ActionFailed, optionally reports a problem, and returns true only for BAD_PROTOCOL,
        /// DUPLICATE_LOGIN or MAINTENANCE_30. The int action type is cast to pMessage.Type for the
        /// log text and for subscribers.
        /// </summary>
        public bool ProcessActionFailedEvent(int actionType, ActionError error, bool sendProblemReport = false)
        {
            // String.Format prints the enum name, so a TeleportRequest failure logs as
            // "ActionFailedEvent: [error: <error name>, actionType: TeleportRequest]".
            SLogger.LogError(string.Format("ActionFailedEvent: [error: {0}, actionType: {1}]", error, (pMessage.Type)actionType));
            // ActionFailed fires for every failure passed in, including the three session-level
            // errors that later return true. Generic listeners see those errors even when the
            // caller suppresses its specific event.
            if (ActionFailed != null)
                ActionFailed((ActionError)error, (pMessage.Type)actionType);


            // A report requested by the caller goes through SkipAction first. A listed pair, such
            // as PickItemRequest with ITEM_ALREADY_PICKED, produces no report.
            if (sendProblemReport)
            {
                if (!SkipAction(actionType, error))
                {
                    ProblemReportSender.SendReportAProblem(string.Format("{0}: [error: {1}]", (pMessage.Type)actionType, error));
                }
            }



            // These three errors are reported exactly once per call. If the caller asked for a
            // report, the block above already sent it, because SkipAction lists none of these
            // errors. Otherwise the report is sent here.
            if (error == ActionError.BAD_PROTOCOL || error == ActionError.DUPLICATE_LOGIN || error == ActionError.MAINTENANCE_30)
            {
                if (!sendProblemReport)
                    ProblemReportSender.SendReportAProblem(string.Format("{0}: [error: {1}]", (pMessage.Type)actionType, error));
                // True tells the caller to stop without raising its own failure event. For
                // example, ProcessTeleportFailedEvent with DUPLICATE_LOGIN raises ActionFailed but
                // not TeleportFailed.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Forwards to the private OnActionSucceeded helper, which raises ActionSucceeded with the
        /// message type.
        /// </summary>
        public void ProcessActionSucceededEvent(pMessage.Type actionType)
        {
            OnActionSucceeded(actionType);
        }

        /// <summary>
        /// Most failed handlers follow this pattern. They pass the message type and error code to
        /// ProcessActionFailedEvent, usually without asking for a report. They return if it signals
        /// a session-level error, and otherwise raise their specific failed event with the same
        /// error code.
        /// </summary>
        public void ProcessRentChunksFailedEvent(RentChunksFailedEvent protoEvent)
        {
            if (ProcessActionFailedEvent((int)protoEvent.Message.type, protoEvent.Message.rent_chunks_failed_event.error_code, false))
            {
                return;
            }
            if (RentChunksFailed != null)
                RentChunksFailed(protoEvent.Message.rent_chunks_failed_event.error_code);
        }

        public void ProcessRentChunksSucceededEvent()
        {
            if (RentChunksSucceeded != null)
                RentChunksSucceeded();
        }

        public void ProcessSetChunkTitleFailedEvent(SetChunkTitleFailedEvent protoEvent)
        {
            if (ProcessActionFailedEvent((int)protoEvent.Message.type, protoEvent.Message.set_chunk_title_failed_event.error_code, false))
            {
                return;
            }
            if (SetChunkTitleFailed != null)
                SetChunkTitleFailed(protoEvent.Message.set_chunk_title_failed_event.error_code);
        }

        public void ProcessSetChunkTitleSucceededEvent()
        {
            if (SetChunkTitleSucceeded != null)
                SetChunkTitleSucceeded();
        }

        /// <summary>
        /// The chunk position is converted only when someone listens. With no subscriber, the block
        /// entity keeps the coordinates the server sent.
        /// </summary>
        public void ProcessBlockEntityOpenedEvent(pBlockEntity blockEntity)
        {
            if (BlockEntityOpened != null)
            {
                blockEntity.chunk_position = _toolsService.CoordinatesOffsetService.ApplyOffset(blockEntity.chunk_position);
                BlockEntityOpened(blockEntity);
            }
        }

        /// <summary>
        /// Converts in place only when someone listens, so with no subscriber the entity keeps the
        /// server's chunk position.
        /// </summary>
        public void ProcessBlockEntityUpdatedEvent(pBlockEntity blockEntity)
        {
            if (BlockEntityUpdated != null)
            {
                blockEntity.chunk_position = _toolsService.CoordinatesOffsetService.ApplyOffset(blockEntity.chunk_position);
                BlockEntityUpdated(blockEntity);
            }
        }

        public void ProcessBonusGrantedEvent(pBonusGrantedEvent bonusGrantedEvent)
        {
            if (BonusGrantedEvent != null)
                BonusGrantedEvent(bonusGrantedEvent);
        }


        /// <summary>
        /// Open block entities inside the chunk are converted in place before the subscriber check,
        /// so they are offset even with no listener. The chunk's own Vector2i is converted through
        /// the X/Z overload, and only when ChunkDataEvent has subscribers.
        /// </summary>
        public void ProcessChunkDataEvent(Vector2i chunkPosition, pChunkDataEvent protoEvent)
        {
            for (int i = 0; i < protoEvent.open_block_entities.Count; i++)
            {
                protoEvent.open_block_entities[i].chunk_position = _toolsService.CoordinatesOffsetService.ApplyOffset(protoEvent.open_block_entities[i].chunk_position);
            }
            
            if (ChunkDataEvent != null)
                ChunkDataEvent(_toolsService.CoordinatesOffsetService.ApplyOffset(chunkPosition.X, chunkPosition.Z), protoEvent);
        }

       
        public void ProcessCraftingSucceededEvent()
        {
            if (CraftingSucceeded != null)
                CraftingSucceeded();
        }

        /// <summary>
        /// The enemy's chunk position is rewritten inside the subscriber check, so an unsubscribed
        /// event leaves playerPosition in server coordinates.
        /// </summary>
        public void ProcessEnemyMoveEvent(long playerId, pMapPosition playerPosition, bool isInstant, pMovementType movementType)
        {
            if (EnemyMoved != null)
            {
                playerPosition.chunk_position = _toolsService.CoordinatesOffsetService.ApplyOffset(playerPosition.chunk_position);
                EnemyMoved(playerId, playerPosition, isInstant, movementType);
            }
        }

        public void ProcessEntityClosedEvent()
        {
            if (EntityClosed != null)
                EntityClosed();
        }

        /// <summary>
        /// Goes through the protected virtual OnExchangeSucceededEvent, so a derived class can
        /// change how exchange results are raised.
        /// </summary>
        public void ProcessExchangeSucceededEvent(long exchangeId)
        {
            OnExchangeSucceededEvent(exchangeId);
        }

        /// <summary>
        /// Reads the old_purchase_failed_event part of the message. Its product_id reaches
        /// subscribers in the exchange id slot, together with the available inventory space.
        /// </summary>
        public void ProcessExchangeFailedEvent(ExchangeFailedEvent protoEvent)
        {
            if (ProcessActionFailedEvent((int)protoEvent.Message.type, protoEvent.Message.old_purchase_failed_event.error_code, false))
            {
                return;
            }
            OnExchangeFailedEvent(protoEvent.Message.old_purchase_failed_event.error_code, protoEvent.Message.old_purchase_failed_event.product_id, protoEvent.Message.old_purchase_failed_event.available_inventory_space);
        }
      
        /// <summary>
        /// The splash position is converted before the subscriber check, so it is rewritten even
        /// when nobody listens.
        /// </summary>
        public void ProcessSplashEvent(pSplashEvent protoEvent)
        {
            protoEvent.position.chunk_position = _toolsService.CoordinatesOffsetService.ApplyOffset(protoEvent.position.chunk_position);
            if (Splash != null)
                Splash(protoEvent);
        }

        /// <summary>
        /// The result of ProcessActionFailedEvent is ignored here, and SkipAction is not consulted
        /// on this path. The hand-action report below is sent for every error except
        /// UNAVAILABLE_IN_CHUNK_PROTECTED_AREA. No specific failed event is raised for hand
        /// actions.
        /// </summary>
        public void ProcessHandActionFailedEvent(HandActionFailedEvent protoEvent)
        {
            var error = protoEvent.Message.hand_action_failed_event.error_code;
            ProcessActionFailedEvent((int)protoEvent.Message.type, error, false);
             if (error == ActionError.UNAVAILABLE_IN_CHUNK_PROTECTED_AREA)
                return;
            ProblemReportSender.SendReportAProblem(string.Format("{0}: [error: {1}]", protoEvent.Message.type, error));
        }

        /// <summary>
        /// Hand actions of other players are republished as EnemyActioned, with no position data to
        /// convert.
        /// </summary>
        public void ProcessHandEvent(long playerId, ActionType actionType)
        {
            if (EnemyActioned != null)
                EnemyActioned(playerId, actionType);
        }

        /// <summary>
        /// haveBrokenItem defaults to false, so callers that leave it out report no broken item.
        /// The slot and item lists are passed through as received.
        /// </summary>
        public void ProcessInventoryUpdatedEvent(List<int> slot, List<pItemStack> itemStack, bool haveBrokenItem = false)
        {
            if (InventoryUpdated != null)
                InventoryUpdated(slot, itemStack, haveBrokenItem);
        }

        public void ProcessPrivateChestUpdatedEvent(int slot, pItemStack itemStack)
        {
            if (PrivateChestUpdated != null)
                PrivateChestUpdated(slot, itemStack);
        }

        /// <summary>
        /// Goes through the private OnRewardActivitySucceeded helper, which raises
        /// RewardActivitySucceeded with the coin amount.
        /// </summary>
        public void ProcessRewardActivitySucceededEvent(long rewardCoins)
        {
            OnRewardActivitySucceeded(rewardCoins);
        }
        
        /// <summary>
        /// Besides the error code, subscribers get the entity_id of the item that could not be
        /// picked up.
        /// </summary>
        public void ProcessItemPickUpFailedEvent(PickItemFailedEvent protoEvent)
        {
            if (ProcessActionFailedEvent((int)protoEvent.Message.type, protoEvent.Message.pick_item_failed_event.error_code, false))
            {
                return;
            }
            if (ItemPickUpFailed != null)
                ItemPickUpFailed(protoEvent.Message.pick_item_failed_event.error_code, protoEvent.Message.pick_item_failed_event.entity_id);
        }

        public void ProcessItemPickedUpEvent(long entityId, long playerId)
        {
            if (ItemPickedUp != null)
            {
                ItemPickedUp(entityId, playerId);
            }
        }

        /// <summary>
        /// Same failure pattern. A session-level error from the shared path suppresses
        /// JoinMapFailed.
        /// </summary>
        public void ProcessJoinMapFailed(JoinMapFailed protoEvent)
        {
            if (ProcessActionFailedEvent((int)protoEvent.Message.type, protoEvent.Message.join_map_failed_event.error_code, false))
            {
                return;
            }
            if (JoinMapFailed != null)
                JoinMapFailed(protoEvent.Message.join_map_failed_event.error_code);
        }

        /// <summary>
        /// Initialize receives the player's unconverted chunk position, because the player's own
        /// conversion happens only afterwards. It runs even with no subscriber, so the offset state
        /// is set up for the handlers that convert positions later.
        /// </summary>
        public void ProcessJoinMapSucceeded(pPlayer player, long tick)
        {
            _toolsService.CoordinatesOffsetService.Initialize(player.position.chunk_position);
            
            if (JoinMapSucceeded != null)
            {
                player.position.chunk_position = _toolsService.CoordinatesOffsetService.ApplyOffset(player.position.chunk_position);
                JoinMapSucceeded(player, tick);
            }
        }

        /// <summary>
        /// Subscribers get ban_time_left alongside the error code, unless the shared failure path
        /// returned true first.
        /// </summary>
        public void ProcessLoginFailed(LoginFailed protoEvent)
        {
            if (ProcessActionFailedEvent((int)protoEvent.Message.type, protoEvent.Message.login_failed_event.error_code, false))
            {
                return;
            }
            if (LoginFailed != null)
                LoginFailed(protoEvent.Message.login_failed_event.error_code, protoEvent.Message.login_failed_event.ban_time_left);
        }

        /// <summary>
        /// Passes the account and session secret straight from the event; nothing is converted.
        /// </summary>
        public void ProcessLoginSucceeded(pLoginSucceededEvent protoEvent)
        {
            if (LoginSucceeded != null)
                LoginSucceeded(protoEvent.user_account, protoEvent.session_secret);
        }

        public void ProcessLogoutSucceeded()
        {
            if (LogoutSucceeded != null)
                LogoutSucceeded();
        }

        /// <summary>
        /// Both conversions happen only when MapEntityUpdated has subscribers, and they rewrite the
        /// event object in place.
        /// </summary>
        public void ProcessMapEntityUpdatedEvent(pMapEntityUpdatedEvent mapEntityUpdatedEvent)
        {
            if (MapEntityUpdated != null)
            {
                mapEntityUpdatedEvent.entity.position.chunk_position = _toolsService.CoordinatesOffsetService.ApplyOffset(mapEntityUpdatedEvent.entity.position.chunk_position);

                // Only projectile entities carry a second position, their initial position. Other
                // entities leave projectile_entity null and skip this step.
                if (mapEntityUpdatedEvent.entity.projectile_entity != null)
                {
                    mapEntityUpdatedEvent.entity.projectile_entity.initial_position.chunk_position = _toolsService.CoordinatesOffsetService.ApplyOffset(mapEntityUpdatedEvent.entity.projectile_entity.initial_position.chunk_position);
                }
                    
                MapEntityUpdated(mapEntityUpdatedEvent);
            }
        }

        public void ProcessMapEntityRemovedEvent(long id)
        {
            if (MapEntityRemoved != null)
                MapEntityRemoved(id);
        }

        public void ProcessMapLeftEvent(bool isRoomAccessible)
        {
            if (MapLeft != null)
                MapLeft(isRoomAccessible);
        }

        /// <summary>
        /// Like the join handler, this initializes the offset from the raw player chunk position
        /// before anything is converted. Initialization happens even without subscribers.
        /// </summary>
        public void ProcessMapRejoinedEvent(pPlayer player, List<pChunkPosition> subscribedChunks, long tick)
        {
            _toolsService.CoordinatesOffsetService.Initialize(player.position.chunk_position);
            
            if (MapRejoined != null)
            {
                for (int i = 0; i < subscribedChunks.Count; i++)
                {
                    // ApplyOffset returns a new value that replaces the list entry, so the
                    // caller's subscribedChunks list holds converted positions afterwards.
                    subscribedChunks[i] = _toolsService.CoordinatesOffsetService.ApplyOffset(subscribedChunks[i]);
                }
                player.position.chunk_position = _toolsService.CoordinatesOffsetService.ApplyOffset(player.position.chunk_position);
                MapRejoined(player, subscribedChunks, tick);
            }
        }

        /// <summary>
        /// The enemy's position is reached through MpPosition and is converted in place only when
        /// EnemyJoined has a subscriber.
        /// </summary>
        public void ProcessEnemyAddedEvent(EnemyInfo enemyInfo)
        {
            if (EnemyJoined != null)
            {
                enemyInfo.MpPosition.Position.chunk_position = _toolsService.CoordinatesOffsetService.ApplyOffset(enemyInfo.MpPosition.Position.chunk_position);
                EnemyJoined(enemyInfo);
            }
        }

        public void ProcessEnemyRemovedEvent(long playerId)
        {
            if (EnemyRemoved != null)
                EnemyRemoved(playerId);
        }

        public void ProcessNicknameCorrectedEvent(string oldValue, string newValue)
        {
            if (NicknameCorrected != null)
                NicknameCorrected(oldValue, newValue);
        }

        /// <summary>
        /// Invokes the single-listener backing delegate rather than a field-like event. Only the
        /// most recently added handler receives the message.
        /// </summary>
        public void ProcessNotificationMessageEvent(string message)
        {
            if (_notificationMessage != null)
                _notificationMessage(message);
        }

        /// <summary>
        /// Same failure pattern; OpenBlockEntityFailed is raised only when the shared path returns
        /// false.
        /// </summary>
        public void ProcessOpenBlockEntityFailedEvent(OpenBlockEntityFailedEvent protoEvent)
        {
            if (ProcessActionFailedEvent((int)protoEvent.Message.type, protoEvent.Message.open_block_entity_failed_event.error_code, false))
            {
                return;
            }
            if (OpenBlockEntityFailed != null)
                OpenBlockEntityFailed(protoEvent.Message.open_block_entity_failed_event.error_code);
        }

        public void ProcessPingEvent()
        {
            if (PingReceived != null)
                PingReceived();
        }

        public void ProcessEntityDamagedEvent(long entityId, long attackerId, bool isFatal, pDamageType damageType)
        {
            if (EntityDamaged != null)
                EntityDamaged(entityId, attackerId, isFatal, damageType);
        }

        public void ProcessPlayerDeadEvent(long playerId)
        {
            if (PlayerDead != null)
                PlayerDead(playerId);
        }

        /// <summary>
        /// The failure check runs first, so a session-level error leaves the rollback position
        /// unconverted. The conversion also needs a subscriber.
        /// </summary>
        public void ProcessPlayerMoveFailedEvent(PlayerMoveFailedEvent protoEvent)
        {
            if (ProcessActionFailedEvent((int) protoEvent.Message.type, protoEvent.Message.player_move_failed_event.error_code, false))
            {
                return;
            }
            if (PlayerMoveFailedReceived != null)
            {
                protoEvent.Message.player_move_failed_event.rollback_position.chunk_position = _toolsService.CoordinatesOffsetService.ApplyOffset(protoEvent.Message.player_move_failed_event.rollback_position.chunk_position);
                PlayerMoveFailedReceived(protoEvent.Message.player_move_failed_event.rollback_position);
            }
        }

        public void ProcessPortalStatusEvent(bool isAvailable)
        {
            if (PortalStatusEvent != null)
                PortalStatusEvent(isAvailable);
        }

        /// <summary>
        /// The player's own position is converted in place only when PositionChangedEventReceived
        /// has a subscriber.
        /// </summary>
        public void ProcessPositionChangedEvent(pMapPosition playerPosition)
        {
            if (PositionChangedEventReceived != null)
            {
                playerPosition.chunk_position = _toolsService.CoordinatesOffsetService.ApplyOffset(playerPosition.chunk_position);
                PositionChangedEventReceived(playerPosition);
            }
        }

        /// <summary>
        /// The neighbour's chunk position is converted before the subscriber check, so it is
        /// rewritten even when nobody listens. The position must be non-null.
        /// </summary>
        public void ProcessProtoChatEvent(pPlayer neighborPlayerInfo, string message)
        {
            neighborPlayerInfo.position.chunk_position = _toolsService.CoordinatesOffsetService.ApplyOffset(neighborPlayerInfo.position.chunk_position);
            if (ChatMessageReceived != null)
                ChatMessageReceived(neighborPlayerInfo, message);
        }

        public void ProcessProtoChatFailedEvent(ProtoChatFailedEvent protoEvent)
        {
            if (ProcessActionFailedEvent((int)protoEvent.Message.type, protoEvent.Message.chat_failed_event.error_code, false))
            {
                return;
            }
            if (ChatFailedEventReceived != null)
                ChatFailedEventReceived(protoEvent.Message.chat_failed_event.error_code);
        }

        /// <summary>
        /// This ApplyOffset overload takes chunk X and Z separately and returns a pair whose X and
        /// Z are written back into blockInfo. Nothing changes when ModifiedBlock has no subscriber.
        /// </summary>
        public void ProcessPutBlockEvent(BlockInfo blockInfo, long playerId)
        {
            if (ModifiedBlock != null)
            {
                var pos = _toolsService.CoordinatesOffsetService.ApplyOffset(blockInfo.chunkX, blockInfo.chunkZ);
                blockInfo.chunkX = pos.X;
                blockInfo.chunkZ = pos.Z;
                ModifiedBlock(blockInfo, playerId);
            }
        }

        public void ProcessPutBlockFailedEvent(PutBlockFailedEvent protoEvent)
        {
            if (ProcessActionFailedEvent((int)protoEvent.Message.type, protoEvent.Message.put_block_failed_event.error_code, false))
            {
                return;
            }
            if (PutBlockFailedEvent != null)
                PutBlockFailedEvent(protoEvent.Message.put_block_failed_event.error_code);
        }

        /// <summary>
        /// The failure event and its suggested nicknames list are read once into ev and used for
        /// both the shared check and the subscriber call.
        /// </summary>
        public void ProcessRegisterFailed(RegisterFailed protoEvent)
        {
            var ev = protoEvent.Message.register_failed_event;
            if (ProcessActionFailedEvent((int)protoEvent.Message.type, ev.error_code, false))
            {
                return;
            }
            if (RegisterFailed != null)
                RegisterFailed(ev.error_code, ev.suggested_nicknames);
        }

        public void ProcessRegisterSucceeded(pLoginCredentials loginCredentials)
        {
            if (RegisterSucceeded != null)
                RegisterSucceeded(loginCredentials);
        }

        public void ProcessRemoteLogoutEvent(pRemoteLogoutReason reason)
        {
            if (RemoteLogout != null)
                RemoteLogout(reason);
        }

        /// <summary>
        /// BAD_PROTOCOL skips the shared path entirely, so it gets no log, no ActionFailed and no
        /// report, and RestoreSessionFailed is raised with it. DUPLICATE_LOGIN or MAINTENANCE_30
        /// still go through the shared path, which returns true and suppresses
        /// RestoreSessionFailed.
        /// </summary>
        public void ProcessRestoreSessionFailedEvent(RestoreSessionFailedEvent protoEvent)
        {
            var error = protoEvent.Message.restore_user_session_failed_event.error_code;
            if (error != ActionError.BAD_PROTOCOL)
            {
                if (ProcessActionFailedEvent((int)protoEvent.Message.type, error, false))
                    return;
            }
            if (RestoreSessionFailed != null)
                RestoreSessionFailed(error);
        }

        public void ProcessRestoreSessionSucceededEvent(pUserAccount userAccountInfo, bool isOnMap, long sessionSecret)
        {
            // The log text is supplied as a lambda, so the string is built only if the logger
            // invokes it. userAccountInfo.user_info must be non-null when that happens.
            SLogger.Log(SLogger.LogComponents.Network, () => { return "Connection restored user_id: " + userAccountInfo.user_info.id; });
            if (RestoreSessionSucceeded != null)
                RestoreSessionSucceeded(userAccountInfo, isOnMap, sessionSecret);
        }

        public void ProcessSetupProtocolFailed(ActionError error, string marketUrl)
        {
            if (SetupProtocolFailed != null)
                SetupProtocolFailed(error, marketUrl);
        }

        public void ProcessSetupProtocolSucceededEvent(pProtocolSettings protocolSettings)
        {
            if (SetupProtocolSucceeded != null)
                SetupProtocolSucceeded(protocolSettings);
        }

        /// <summary>
        /// Public, unlike the other On helpers; ProcessRoomUpdatedEvent calls it to raise
        /// RoomUpdated.
        /// </summary>
        public void OnRoomUpdated(pRoom obj)
        {
            if (RoomUpdated != null)
            {
                RoomUpdated(obj);
            }
        }

        /// <summary>
        /// Builds a fresh list of converted positions and leaves the message's own
        /// subscribed_chunks untouched. It raises SubscribeChunksFailed before the shared failure
        /// path runs, so session-level errors still reach this event.
        /// </summary>
        public void ProcessSubscribeChunksFailedEvent(SubscribeChunksFailedEvent protoEvent)
        {
            if (SubscribeChunksFailed != null)
            {
                List<pChunkPosition> subscribedChunks = new List<pChunkPosition>();

                foreach (var chunkPosition in protoEvent.Message.subscribe_chunks_failed_event.subscribed_chunks)
                {
                    subscribedChunks.Add(_toolsService.CoordinatesOffsetService.ApplyOffset(chunkPosition));
                }

                SubscribeChunksFailed(protoEvent.Message.subscribe_chunks_failed_event.error_code, subscribedChunks);
            }
            // Reporting is requested here, so this failure is reported unless SkipAction lists the
            // pair. The return value is not used because the specific event has already fired.
            ProcessActionFailedEvent((int) protoEvent.Message.type, protoEvent.Message.subscribe_chunks_failed_event.error_code, true);
        }

        public void ProcessTeleportFailedEvent(TeleportFailedEvent protoEvent)
        {
            if (ProcessActionFailedEvent((int)protoEvent.Message.type, protoEvent.Message.teleport_failed_event.error_code, false))
            {
                return;
            }
            if (TeleportFailed != null)
                TeleportFailed(protoEvent.Message.teleport_failed_event.error_code);
        }

        public void ProcessTeleportSucceededEvent(pMapPosition playerPosition)
        {
            if (TeleportSucceeded != null)
                TeleportSucceeded(playerPosition);
        }

        /// <summary>
        /// Converts only when the enemy info carries a position, and does so whether or not
        /// PlayerUpdated has subscribers.
        /// </summary>
        public void ProcessPlayerUpdatedEvent(EnemyInfo enemyInfo)
        {
            if (enemyInfo.MpPosition.Position != null)
            {
                enemyInfo.MpPosition.Position.chunk_position = _toolsService.CoordinatesOffsetService.ApplyOffset(enemyInfo.MpPosition.Position.chunk_position);
            }

            if (PlayerUpdated != null)
                PlayerUpdated(enemyInfo);
        }

        public void ProcessMoveInventoryItemFailedEvent(MoveInventoryItemFailedEvent protoEvent)
        {
            if (ProcessActionFailedEvent((int)protoEvent.Message.type, protoEvent.Message.move_inventory_item_failed_event.error_code, false))
            {
                return;
            }
            if (MoveInventoryItemFailed != null)
                MoveInventoryItemFailed(protoEvent.Message.move_inventory_item_failed_event.error_code);
        }

        /// <summary>
        /// Conversion needs both a subscriber and a non-null position. A pPlayer without a position
        /// is passed on unchanged.
        /// </summary>
        public void ProcessMyPlayerUpdatedEvent(pPlayer playerInfo)
        {
            if (MyPlayerUpdated != null)
            {
                if (playerInfo.position != null)
                {
                    playerInfo.position.chunk_position = _toolsService.CoordinatesOffsetService.ApplyOffset(playerInfo.position.chunk_position);
                }
                MyPlayerUpdated(playerInfo);
            }
        }

        public void ProcessUpdateTickEvent(long tick)
        {
            if (UpdateTickEventReceived != null)
                UpdateTickEventReceived(tick);
        }

        public void ProcessUseBlockFailedEvent(UseBlockFailedEvent protoEvent)
        {
            if (ProcessActionFailedEvent((int)protoEvent.Message.type, protoEvent.Message.use_block_failed_event.error_code, false))
            {
                return;
            }
            if (UseBlockFailed != null)
                UseBlockFailed(protoEvent.Message.use_block_failed_event.error_code);
        }

        public void ProcessUserAccountUpdatedEvent(pUserAccount userAccountInfo)
        {
            if (UserAccountUpdated != null)
                UserAccountUpdated(userAccountInfo);
        }

        /// <summary>
        /// Goes through the protected virtual OnPurchaseSucceeded with the receipt and the list of
        /// product ids.
        /// </summary>
        public void ProcessPurchaseSucceededEvent(string receipt, List<int> productId)
        {
            OnPurchaseSucceeded(receipt, productId);
        }

        /// <summary>
        /// The shared check uses the error code from purchase_failed_event. The error, receipt and
        /// retry flag handed to PurchaseFailed are read from inapp_failed_event, a different part
        /// of the message.
        /// </summary>
        public void ProcessPurchaseFailedEvent(PurchaseFailedEvent protoEvent)
        {
            if (ProcessActionFailedEvent((int) protoEvent.Message.type, protoEvent.Message.purchase_failed_event.error_code, false))
            {
                return;
            }
            var ev = protoEvent.Message.inapp_failed_event;
            OnPurchaseFailed(ev.error_code, ev.receipt, ev.should_retry);
        }

        /// <summary>
        /// No specific event exists for this failure, so the early return changes nothing. The call
        /// provides the log, ActionFailed and a report that SkipAction may filter out.
        /// </summary>
        public void ProcessUnsubscribeChunksFailedEvent(UnsubscribeChunksFailedEvent protoEvent)
        {
            if (ProcessActionFailedEvent((int)protoEvent.Message.type, protoEvent.Message.unsubscribe_chunks_failed_event.error_code, true))
            {
                return;
            }
        }

        /// <summary>
        /// Unlike most failed handlers, this one requests a problem report, filtered by SkipAction.
        /// </summary>
        public void ProcessLeaveMapFailed(LeaveMapFailed protoEvent)
        {
            if (ProcessActionFailedEvent((int)protoEvent.Message.type, protoEvent.Message.leave_map_failed_event.error_code, true))
            {
                return;
            }
            if (LeaveMapFailed != null)
                LeaveMapFailed(protoEvent.Message.leave_map_failed_event.error_code);
        }

        /// <summary>
        /// Also requests a report. CraftingRequest with CHUNK_PROTECTED_INSUFFICIENT_COINS is one
        /// of the pairs SkipAction suppresses.
        /// </summary>
        public void ProcessCraftingFailedEvent(CraftingFailedEvent protoEvent)
        {
            if (ProcessActionFailedEvent((int)protoEvent.Message.type, protoEvent.Message.crafting_failed_event.error_code, true))
            {
                return;
            }
            if (CraftingFailed != null)
                CraftingFailed(protoEvent.Message.crafting_failed_event.error_code);
        }

        public void ProcessCleanupRentedChunksSucceededEvent()
        {
            if (CleanupRentedChunksSucceeded != null)
                CleanupRentedChunksSucceeded();
        }
        
        /// <summary>
        /// No report is requested here, so the SkipAction entry for CleanupRentedChunksRequest with
        /// ERROR_EMPTY_ARRAY takes effect only on paths that do request one.
        /// </summary>
        public void ProcessCleanupRentedChunksFailedEvent(CleanupRentedChunksFailedEvent protoEvent)
        {
            if (ProcessActionFailedEvent((int)protoEvent.Message.type, protoEvent.Message.cleanup_rented_chunks_failed_event.error_code, false))
            {
                return;
            }
            if (CleanupRentedChunksFailed != null)
                CleanupRentedChunksFailed(protoEvent.Message.cleanup_rented_chunks_failed_event.error_code);
        }
        
        #endregion Network actions

        #region BIL Биллинг
        #region Gold
        
        /// <summary>
        /// Product entries are republished as received; nothing is converted.
        /// </summary>
        public void ProcessProductsUpdatedEvent(List<pInapp> products)
        {
            if (ProductsUpdated != null)
                ProductsUpdated(products);
        } 
		#endregion

		#endregion BIL Биллинг

        #region ROOM

        /// <summary>
        /// Rooms are forwarded with their list type so subscribers can tell which list arrived. No
        /// positions are converted.
        /// </summary>
        public void ProcessRoomListEvent(pRoomListType roomListType, List<pRoom> rooms)
        {
            if (RoomList != null)
            {
                RoomList(roomListType, rooms);
            }
        }
		#endregion
        #region Private Methods
        /// <summary>
        /// Определяем нужно ли слать отчет по этому экшону
        /// </summary>
        private bool SkipAction(int actionType, ActionError error)
        {
            // Pairs are checked one after another, and the first match returns true. A pair that
            // matches none of them, and whose error is not UNAVAILABLE_IN_CHUNK_PROTECTED_AREA,
            // returns false and the report is sent.
            if (actionType == (int)pMessage.Type.PickItemRequest && error == ActionError.ITEM_ALREADY_PICKED)
            {
                return true;
            }

            if (actionType == (int)pMessage.Type.HandRequest && error == ActionError.ITEM_ALREADY_PICKED)
            {
                return true;
            }

            // For example, PutBlockRequest with CHUNK_PROTECTED_INSUFFICIENT_COINS returns true
            // here. PutBlockRequest with ITEM_ALREADY_PICKED matches none of the pairs and returns
            // false, because that error is listed only for PickItemRequest and HandRequest.
            if (actionType == (int)pMessage.Type.PutBlockRequest && error == ActionError.CHUNK_PROTECTED_INSUFFICIENT_COINS)
            {
                return true;
            }

            if (actionType == (int)pMessage.Type.PlayerMoveRequest && error == ActionError.CHUNK_PROTECTED_INSUFFICIENT_COINS)
            {
                return true;
            }

            if (actionType == (int)pMessage.Type.OpenBlockEntityRequest && error == ActionError.CHUNK_PROTECTED_INSUFFICIENT_COINS)
            {
                return true;
            }

            if (actionType == (int)pMessage.Type.TeleportRequest && error == ActionError.CHUNK_PROTECTED_INSUFFICIENT_COINS)
            {
                return true;
            }

            if (actionType == (int)pMessage.Type.CraftingRequest && error == ActionError.CHUNK_PROTECTED_INSUFFICIENT_COINS)
            {
                return true;
            }

            if (actionType == (int)pMessage.Type.PickItemRequest && error == ActionError.ANIMATION_IS_LOCKED)
            {
                return true;
            }

            if (actionType == (int)pMessage.Type.MoveInventoryItemRequest && error == ActionError.FULL_INVENTORY)
            {
                return true;
            }

            if (actionType == (int)pMessage.Type.CleanupRentedChunksRequest && error == ActionError.ERROR_EMPTY_ARRAY)
            {
                return true;
            }

            // COIN_ACTION_RATE_LIMIT is skipped for only three action types: UseBlockRequest,
            // JoinRoomRequest and CreateRoomRequest.
            if (actionType == (int)pMessage.Type.UseBlockRequest && error == ActionError.COIN_ACTION_RATE_LIMIT)
            {
                return true;
            }

            // REGION_BANNED is skipped for JoinMapRequest, JoinRoomRequest and CreateRoomRequest;
            // other action types with this error are still reported.
            if (actionType == (int)pMessage.Type.JoinMapRequest && error == ActionError.REGION_BANNED)
            {
                return true;
            }

            if (actionType == (int)pMessage.Type.JoinRoomRequest && error == ActionError.REGION_BANNED)
            {
                return true;
            }

            if (actionType == (int)pMessage.Type.JoinRoomRequest && error == ActionError.COIN_ACTION_RATE_LIMIT)
            {
                return true;
            }

            if (actionType == (int)pMessage.Type.JoinRoomRequest && error == ActionError.NO_GET)
            {
                return true;
            }

            if (actionType == (int)pMessage.Type.CreateRoomRequest && error == ActionError.NO_GET)
            {
                return true;
            }

            if (actionType == (int)pMessage.Type.CreateRoomRequest && error == ActionError.COIN_ACTION_RATE_LIMIT)
            {
                return true;
            }

            if (actionType == (int)pMessage.Type.CreateRoomRequest && error == ActionError.REGION_BANNED)
            {
                return true;
            }

            if (actionType == (int)pMessage.Type.ProductPurchaseRequest && error == ActionError.INVALID_RECEIPT)
            {
                return true;
            }

            if (actionType == (int)pMessage.Type.PlayerAppearanceRequest && error == ActionError.APPEARANCE_ON_COOLDOWN)
            {
                return true;
            }

            if (actionType == (int)pMessage.Type.PlayerAppearanceRequest && error == ActionError.CHUNK_BELONGS_TO_ANOTHER_ROOM)
            {
                return true;
            }

            // Matches on the error alone, for any action type. Through ProcessActionFailedEvent
            // this error is therefore never reported, since it is also not one of the three
            // session-level errors.
            if (error == ActionError.UNAVAILABLE_IN_CHUNK_PROTECTED_AREA)
            {
                return true;
            }

            return false;

        }
        #endregion Private Methods

        private void OnRewardActivitySucceeded(long rewardCoins)
        {
	        if (RewardActivitySucceeded != null)
		        RewardActivitySucceeded(rewardCoins);
        }
        /// <summary>
        /// Protected virtual helpers let a derived class change how exchange and purchase results
        /// are raised. The Process methods call these instead of the events directly.
        /// </summary>
        protected virtual void OnExchangeSucceededEvent(long exchangeId)
        {
            if (ExchangeSucceededEvent != null)
                ExchangeSucceededEvent(exchangeId);
        }

        protected virtual void OnExchangeFailedEvent(ActionError actionError, long exchangeId, int availableInventorySpace)
        {
            if (ExchangeFailedEvent != null)
                ExchangeFailedEvent(actionError, exchangeId, availableInventorySpace);
        }

        /// <summary>
        /// Receives the receipt and product id list exactly as ProcessPurchaseSucceededEvent was
        /// given them.
        /// </summary>
        protected virtual void OnPurchaseSucceeded(string receipt, List<int> productId)
        {
            if (PurchaseSucceeded != null)
                PurchaseSucceeded(receipt, productId);
        }

        /// <summary>
        /// Also used by ProcessPurchaseFailedEvent, with values read from inapp_failed_event.
        /// </summary>
        protected virtual void OnPurchaseFailed(ActionError actionError, string receipt, bool shouldRetry)
        {
            if (PurchaseFailed != null)
                PurchaseFailed(actionError, receipt, shouldRetry);
        }       

        /// <summary>
        /// The explosion position is converted in place, and only when Explosion has a subscriber.
        /// </summary>
        public void ProcessExplosionEvent(pExplosionEvent protoEvent)
        {
            if (Explosion != null)
            {
                protoEvent.position.chunk_position = _toolsService.CoordinatesOffsetService.ApplyOffset(protoEvent.position.chunk_position);
                Explosion(protoEvent);
            }
        }

        /// <summary>
        /// Weather state has no positions, so it is passed through unchanged.
        /// </summary>
        public void ProcessWeatherUpdatedEvent(pWeatherState weatherState)
        {
            if (WeatherUpdated != null)
            {
                WeatherUpdated(weatherState);
            }
        }
        
        /// <summary>
        /// Subscribers get ApplyOffset's result for the chunk, computed only when BulkBlockUpdates
        /// has listeners. isStopped is passed through as received.
        /// </summary>
        public void ProcessBulkBlockUpdatesEvent(pChunkPosition chunkPosition, bool isStopped)
        {
            if (BulkBlockUpdates != null)
            {
                BulkBlockUpdates(_toolsService.CoordinatesOffsetService.ApplyOffset(chunkPosition), isStopped);
            }
        }
        
        /// <summary>
        /// The friend helpers check for subscribers and raise the event with the arguments as
        /// received; they add no conversion or validation.
        /// </summary>
        private void OnFriendshipRequest(pUserInfo info)
        {
            if (FriendshipRequest != null)
            {
                FriendshipRequest(info);
            }
        }

        private void OnFriendshipReply(pUserInfo source,bool isAccepted)
        {
            if (FriendshipReply != null)
            {
                FriendshipReply(source, isAccepted);
            }
        }

        private void OnFriendUpdated(pFriend source, bool showAlert)
        {
            if (FriendUpdated != null)
            {
                FriendUpdated(source, showAlert);
            }
        }

        private void OnFriendshipCancelled(pUserInfo source)
        {
            if (FriendshipCancelled != null)
            {
                FriendshipCancelled(source);
            }
        }

        private void OnFriendChat(long sourceUserId, string message)
        {
            if (FriendChat != null)
            {
                FriendChat(sourceUserId, message);
            }
        }

        private void OnFriendList(List<pFriend> list)
        {
            if (FriendList != null)
            {
                FriendList(list);
            }
        }

        private void OnFindUserSucceeded(List<pUserInfo> result)
        {
            if (FindUserSucceeded != null)
            {
                FindUserSucceeded(result);
            }
        }

        private void OnActionSucceeded(pMessage.Type actionType)
        {
            if (ActionSucceeded != null)
            {
                ActionSucceeded(actionType);
            }
        }

        /// <summary>
        /// Rented chunk data reaches subscribers without coordinate conversion, unlike most
        /// position-bearing events in this class.
        /// </summary>
        private void OnRentedChunksUpdated(List<pRentedChunk> rentedChunks)
        {
            if (RentedChunksUpdated != null)
            {
                RentedChunksUpdated(rentedChunks);
            }
        }
        #endregion
    }
}
