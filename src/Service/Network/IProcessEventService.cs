/*
 * Declares the incoming side of the protocol in pairs: a Process method receives the data of one
 * server event, and an event with a matching shape carries it to subscribers. C# events cannot
 * name their arguments, so the Process method's parameter names are the only hint to argument
 * order. Many failure methods take a protocol failed-event object, while the events next to them
 * carry an ActionError instead. ProcessHandActionFailedEvent and
 * ProcessUnsubscribeChunksFailedEvent have no event of matching name here.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Model.Network.Multiplayer;
using Planet.Model.Network.Protobuf.Event;
using Planet.Tools;
using Planet.Tools.Map;
using protocol;

namespace Planet.Service.Network
{
    public interface IProcessEventService
    {
        /// <summary>
        /// The action type arrives as pMessage.Type here but as a plain int in
        /// ProcessActionFailedEvent.
        /// </summary>
        event Action <ActionError, pMessage.Type> ActionFailed;
        event Action <pMessage.Type> ActionSucceeded;
        event Action <pBlockEntity> BlockEntityOpened;
        event Action <pBlockEntity> BlockEntityUpdated;
        event Action <pBonusGrantedEvent> BonusGrantedEvent;
        /// <summary>
        /// Arguments follow ProcessBulkBlockUpdatesEvent: chunk position, then isStopped.
        /// </summary>
        event Action <pChunkPosition, bool> BulkBlockUpdates;
        event Action <ActionError> ChatFailedEventReceived;
        /// <summary>
        /// Matches ProcessProtoChatEvent's neighborPlayerInfo and message.
        /// </summary>
        event Action <pPlayer, string> ChatMessageReceived;
        /// <summary>
        /// Keyed by a Vector2i, not the pChunkPosition that BulkBlockUpdates uses.
        /// </summary>
        event Action <Vector2i, pChunkDataEvent> ChunkDataEvent; 
        event Action <ActionError> CleanupRentedChunksFailed;
        event Action CleanupRentedChunksSucceeded;
        event Action <ActionError> CraftingFailed;
        event Action CraftingSucceeded;
        event Action <long, ActionType> EnemyActioned;
        event Action <EnemyInfo> EnemyJoined;
        /// <summary>
        /// Order follows ProcessEnemyMoveEvent: player id, position, isInstant, movement type.
        /// </summary>
        event Action <long, pMapPosition, bool, pMovementType> EnemyMoved;
        event Action <long> EnemyRemoved;
        event Action EntityClosed;
        /// <summary>
        /// Order follows ProcessEntityDamagedEvent: entityId, attackerId, isFatal, damageType.
        /// </summary>
        event Action <long, long, bool, pDamageType> EntityDamaged;
        event Action <ActionError, long, int> ExchangeFailedEvent;
        event Action <long> ExchangeSucceededEvent;
        event Action <pExplosionEvent> Explosion;
        event Action <List<pUserInfo>> FindUserSucceeded;
        /// <summary>
        /// Matches ProcessFriendChatEvent's sourceUserId and message.
        /// </summary>
        event Action <long, string> FriendChat;
        event Action <List<pFriend>> FriendList;
        event Action <pUserInfo> FriendshipCancelled;
        /// <summary>
        /// The bool is isAccepted, as named in ProcessFriendshipReplyEvent.
        /// </summary>
        event Action <pUserInfo, bool> FriendshipReply;
        event Action <pUserInfo> FriendshipRequest;
        /// <summary>
        /// The bool is showAlert, as named in ProcessFriendUpdatedEvent.
        /// </summary>
        event Action <pFriend, bool> FriendUpdated;
        /// <summary>
        /// Two lists and a flag, named slot, itemStack and haveBrokenItem in
        /// ProcessInventoryUpdatedEvent.
        /// </summary>
        event Action <List<int>, List<pItemStack>, bool> InventoryUpdated;
        /// <summary>
        /// Order follows ProcessItemPickedUpEvent: entityId, then playerId.
        /// </summary>
        event Action <long, long> ItemPickedUp;
        event Action <ActionError, long> ItemPickUpFailed;
        event Action <ActionError> JoinMapFailed;
        /// <summary>
        /// The long is the tick, as named in ProcessJoinMapSucceeded.
        /// </summary>
        event Action <pPlayer, long> JoinMapSucceeded;
        event Action <ActionError> LeaveMapFailed;
        event Action <ActionError, long> LoginFailed;
        /// <summary>
        /// Carries an account and a long, while ProcessLoginSucceeded receives a whole
        /// pLoginSucceededEvent.
        /// </summary>
        event Action <pUserAccount, long> LoginSucceeded;
        event Action LogoutSucceeded;
        event Action <long> MapEntityRemoved;
        event Action <pMapEntityUpdatedEvent> MapEntityUpdated;
        /// <summary>
        /// The bool is isRoomAccessible, as in ProcessMapLeftEvent.
        /// </summary>
        event Action <bool> MapLeft;
        /// <summary>
        /// Order follows ProcessMapRejoinedEvent: player, subscribed chunks, tick.
        /// </summary>
        event Action <pPlayer, List<pChunkPosition>, long> MapRejoined;
        /// <summary>
        /// Has the same BlockInfo and long shape as ProcessPutBlockEvent's blockInfo and playerId.
        /// </summary>
        event Action <BlockInfo, long> ModifiedBlock;
        event Action <ActionError> MoveInventoryItemFailed;
        event Action <pPlayer> MyPlayerUpdated;
        /// <summary>
        /// Old nickname first, then the new one, as in ProcessNicknameCorrectedEvent.
        /// </summary>
        event Action <string, string> NicknameCorrected;
        event Action <string> NotificationMessage;
        event Action <ActionError> OpenBlockEntityFailed;
        event Action PingReceived;
        event Action <List<pPlayer>> PlayerListEvent;
        event Action <pMapPosition> PlayerMoveFailedReceived;
        event Action <EnemyInfo> PlayerUpdated;
        /// <summary>
        /// The bool is isAvailable, as in ProcessPortalStatusEvent.
        /// </summary>
        event Action <bool>  PortalStatusEvent;
        event Action <pMapPosition> PositionChangedEventReceived;
        event Action <int, pItemStack> PrivateChestUpdated;
        event Action <List<pInapp>> ProductsUpdated;
        event Action <ActionError, string, bool> PurchaseFailed;
        /// <summary>
        /// Receipt first, then product ids, matching ProcessPurchaseSucceededEvent.
        /// </summary>
        event Action <string, List<int>> PurchaseSucceeded;
        event Action <ActionError> PutBlockFailedEvent;
        event Action <ActionError, List<string>> RegisterFailed;
        event Action <pLoginCredentials> RegisterSucceeded;
        event Action <pRemoteLogoutReason> RemoteLogout;
        event Action <ActionError> RentChunksFailed;
        event Action RentChunksSucceeded;
        event Action <List<pRentedChunk>> RentedChunksUpdated;
        event Action <ActionError> RestoreSessionFailed;
        /// <summary>
        /// Order follows ProcessRestoreSessionSucceededEvent: account, isOnMap, sessionSecret.
        /// </summary>
        event Action <pUserAccount, bool, long> RestoreSessionSucceeded;
        /// <summary>
        /// The long is rewardCoins in ProcessRewardActivitySucceededEvent.
        /// </summary>
        event Action <long> RewardActivitySucceeded;
        /// <summary>
        /// List type first, then rooms.
        /// </summary>
        event Action <pRoomListType, List<pRoom>> RoomList;
        event Action <pRoom> RoomUpdated;
        event Action <ActionError> SetChunkTitleFailed;
        event Action SetChunkTitleSucceeded;
        /// <summary>
        /// The string is marketUrl in ProcessSetupProtocolFailed.
        /// </summary>
        event Action <ActionError, string> SetupProtocolFailed;
        event Action <pProtocolSettings> SetupProtocolSucceeded;
        event Action <pShopDataEvent> ShopDataEvent;
        event Action <pSplashEvent> Splash;       
        event Action <ActionError, List<pChunkPosition>> SubscribeChunksFailed;
        event Action <ActionError> TeleportFailed;
        event Action <pMapPosition> TeleportSucceeded;
        /// <summary>
        /// Carries the tick from ProcessUpdateTickEvent.
        /// </summary>
        event Action <long> UpdateTickEventReceived;
        event Action <ActionError> UseBlockFailed;
        event Action <pUserAccount> UserAccountUpdated;
        event Action <pWeatherState> WeatherUpdated;

        /// <summary>
        /// Takes the action type as an int rather than the pMessage.Type that ActionFailed reports,
        /// and returns a bool; sendProblemReport defaults to false.
        /// </summary>
        bool ProcessActionFailedEvent(int actionType, ActionError error, bool sendProblemReport = false);
        void ProcessActionSucceededEvent(pMessage.Type actionType);
        void ProcessBlockEntityOpenedEvent(pBlockEntity blockEntity);
        void ProcessBlockEntityUpdatedEvent(pBlockEntity blockEntity);
        void ProcessBonusGrantedEvent(pBonusGrantedEvent bonusGrantedEvent);
        void ProcessBulkBlockUpdatesEvent(pChunkPosition chunkPosition, bool isStopped);
        void ProcessChunkDataEvent(Vector2i chunkPosition, pChunkDataEvent protoEvent);
        void ProcessCleanupRentedChunksFailedEvent(CleanupRentedChunksFailedEvent actionError);
        void ProcessCleanupRentedChunksSucceededEvent();
        void ProcessCraftingFailedEvent(CraftingFailedEvent errorCode);
        void ProcessCraftingSucceededEvent();
        void ProcessEnemyAddedEvent(EnemyInfo enemyInfo);
        void ProcessEnemyMoveEvent(long playerId, pMapPosition playerPosition, bool isInstant, pMovementType movementType);
        void ProcessEnemyRemovedEvent(long playerId);
        void ProcessEntityClosedEvent();
        void ProcessEntityDamagedEvent(long entityId, long attackerId, bool isFatal, pDamageType damageType);
        void ProcessExchangeFailedEvent(ExchangeFailedEvent protoEvent);
        void ProcessExchangeSucceededEvent(long exchangeId);
        void ProcessExplosionEvent(pExplosionEvent protoEvent);
        void ProcessFindUserSucceededEvent(List<pUserInfo> result);
        void ProcessFriendChatEvent(long sourceUserId, string message);
        void ProcessFriendListEvent(List<pFriend> list);
        void ProcessFriendshipCancelledEvent(pUserInfo source);
        void ProcessFriendshipReplyEvent(pUserInfo source, bool isAccepted);
        void ProcessFriendshipRequestEvent(pUserInfo source);
        void ProcessFriendUpdatedEvent(pFriend source, bool showAlert);
        /// <summary>
        /// No event here is named for hand-action failures.
        /// </summary>
        void ProcessHandActionFailedEvent(HandActionFailedEvent error);
        void ProcessHandEvent(long playerId, ActionType actionType);
        /// <summary>
        /// haveBrokenItem defaults to false.
        /// </summary>
        void ProcessInventoryUpdatedEvent(List<int> slot, List<pItemStack> itemStack, bool haveBrokenItem = false);
        void ProcessItemPickedUpEvent(long entityId, long playerId);
        void ProcessItemPickUpFailedEvent(PickItemFailedEvent protoEvent);
        void ProcessJoinMapFailed(JoinMapFailed error);
        void ProcessJoinMapSucceeded(pPlayer player, long tick);
        void ProcessLeaveMapFailed(LeaveMapFailed error);
        void ProcessLoginFailed(LoginFailed protoEvent);
        void ProcessLoginSucceeded(pLoginSucceededEvent protoEvent);
        void ProcessLogoutSucceeded();
        void ProcessMapEntityRemovedEvent(long id);
        void ProcessMapEntityUpdatedEvent(pMapEntityUpdatedEvent mapEntityUpdatedEvent);
        void ProcessMapLeftEvent(bool isRoomAccessible);
        void ProcessMapRejoinedEvent(pPlayer player, List<pChunkPosition> subscribedChunks, long tick);
        void ProcessMoveInventoryItemFailedEvent(MoveInventoryItemFailedEvent protoEvent);
        void ProcessMyPlayerUpdatedEvent(pPlayer playerInfo);
        void ProcessNicknameCorrectedEvent(string oldValue, string newValue);
        void ProcessNotificationMessageEvent(string message);
        void ProcessOpenBlockEntityFailedEvent(OpenBlockEntityFailedEvent errorCode);
        void ProcessPingEvent();
        void ProcessPlayerListEvent(List<pPlayer> players);
        void ProcessPlayerMoveFailedEvent(PlayerMoveFailedEvent protoEvent); 
        void ProcessPlayerUpdatedEvent(EnemyInfo enemyInfo);
        void ProcessPortalStatusEvent(bool isAvailable);
        void ProcessPositionChangedEvent(pMapPosition playerPosition);
        void ProcessPrivateChestUpdatedEvent(int slot, pItemStack itemStack);
        void ProcessProductsUpdatedEvent(List<pInapp> products);
        void ProcessProtoChatEvent(pPlayer neighborPlayerInfo, string message);
        void ProcessProtoChatFailedEvent(ProtoChatFailedEvent error);
        void ProcessPurchaseFailedEvent(PurchaseFailedEvent protoEvent); 
        void ProcessPurchaseSucceededEvent(string receipt, List<int> productId);
        void ProcessPutBlockEvent(BlockInfo blockInfo, long playerId);
        void ProcessPutBlockFailedEvent(PutBlockFailedEvent error);
        void ProcessRegisterFailed(RegisterFailed protoEvent);
        void ProcessRegisterSucceeded(pLoginCredentials loginCredentials);
        void ProcessRemoteLogoutEvent(pRemoteLogoutReason reason);
        void ProcessRentChunksFailedEvent(RentChunksFailedEvent error);
        void ProcessRentChunksSucceededEvent();
        void ProcessRentedChunksEvent(List<pRentedChunk> rentedChunks);
        void ProcessRestoreSessionFailedEvent(RestoreSessionFailedEvent error);
        void ProcessRestoreSessionSucceededEvent(pUserAccount userAccountInfo, bool isOnMap, long sessionSecret);
        void ProcessRewardActivitySucceededEvent(long rewardCoins);
        void ProcessRoomListEvent(pRoomListType roomListType, List<pRoom> rooms);
        void ProcessRoomUpdatedEvent(pRoom room);
        void ProcessSetChunkTitleFailedEvent(SetChunkTitleFailedEvent errorCode);
        void ProcessSetChunkTitleSucceededEvent();
        /// <summary>
        /// Unlike most failure methods here, it takes an ActionError directly rather than a
        /// protocol failed-event object.
        /// </summary>
        void ProcessSetupProtocolFailed(ActionError error, string marketUrl);
        void ProcessSetupProtocolSucceededEvent(pProtocolSettings protocolSettings);
        void ProcessShopDataEvent(pShopDataEvent @event);
        void ProcessSplashEvent(pSplashEvent protoEvent);                   
        void ProcessSubscribeChunksFailedEvent(SubscribeChunksFailedEvent protoEvent);
        void ProcessTeleportFailedEvent(TeleportFailedEvent error);
        void ProcessTeleportSucceededEvent(pMapPosition playerPosition);
        /// <summary>
        /// No event here is named for unsubscribe failures.
        /// </summary>
        void ProcessUnsubscribeChunksFailedEvent(UnsubscribeChunksFailedEvent errorCode);
        void ProcessUpdateTickEvent(long tick);
        void ProcessUseBlockFailedEvent(UseBlockFailedEvent error);
        void ProcessUserAccountUpdatedEvent(pUserAccount userAccountInfo);
        void ProcessWeatherUpdatedEvent(pWeatherState weatherState);
    }
}
