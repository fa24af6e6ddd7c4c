/*
 * Each public method passes its arguments to the action factory and forwards the built action to
 * Send. Chunk positions go through RemoveOffset where the server needs them shifted. Send is the
 * one gate for every action: it checks the action's required state against the current one, logs
 * the action if the action asks for logging, then hands it to the network service.
 * InitializeNetworkService must have set that service first. The current state starts as Init and
 * changes only through SetGameState. Block positions and other in-chunk values pass through
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Planet.Enums;
using Planet.Model.Network.Protobuf.Action;
using Planet.Service.Tools;
using Planet.Tools;
using Planet.Tools.Map;
using protocol;
using UnityEngine;

namespace Planet.Service.Network
{
    /// <summary>
    /// Builds each player action with the action factory and sends it through the network
    /// service set by InitializeNetworkService. An action is sent only in a game state it allows;
    /// otherwise RequiredGameStateProblem is raised and the action is dropped. Chunk positions
    /// leave in the server's frame: the local coordinate offset is taken off them, save for the
    /// teleport to a chunk and the rented chunks' title and cleanup, whose callers already hand
    /// them in the server's frame (the map, the rent window, the rented chunks list).
    /// </summary>
    public class ProcessActionService : IProcessActionService
    {
        /// <summary>
        /// Each action it builds carries the RequiredGameState, Logging flag and ProtoActionType
        /// that Send reads.
        /// </summary>
        private readonly IActionFactory _actionFactory;
        private readonly IToolsService _toolsService;
        /// <summary>
        /// This is volatile because SetGameState and the action methods may run on different
        /// threads; each read sees the latest state written.
        /// </summary>
        private volatile GameState _gameState = GameState.Init;
        /// <summary>
        /// This is null until InitializeNetworkService is called. Actions that pass the state check
        /// in the meantime are logged and dropped.
        /// </summary>
        private INetworkService _networkService;

        public ProcessActionService(IActionFactory actionFactory, IToolsService toolsService)
        {
            _actionFactory = actionFactory;
            _toolsService = toolsService;
        }

        /// <summary>
        /// This is raised on the thread of the rejected call. It is raised only when the state
        /// check fails, not when the network service is missing.
        /// </summary>
        public event Action RequiredGameStateProblem;

        public void InitializeNetworkService(INetworkService networkService)
        {
            // The service can be swapped at any time; Send reads it once per call.
            _networkService = networkService;
        }

        public void SetGameState(GameState gameState)
        {
            SLogger.Log(SLogger.LogComponents.Network, () => "Game state: " + gameState);
            _gameState = gameState;
        }

        /// <summary>
        /// True when the current state is one of the given ones.
        /// </summary>
        public bool CheckState(GameState gameState)
        {
            // The states combine as bits. If the required value is two states joined with |, a
            // current state equal to either one leaves a nonzero AND and passes. A required value
            // of zero never passes.
            return (_gameState & gameState) != 0;
        }

        public void RentChunks(List<Vector2i> chunks, int days, bool isBonusChunk = false, bool removeCoordinatesOffset = false)
        {
            // The list goes out unshifted unless the caller asks for the offset to be removed.
            // When it does, RemoveOffset builds a new list and leaves the caller's list unchanged.
            Send(_actionFactory.CreateRentChunksAction(days, removeCoordinatesOffset ? RemoveOffset(chunks) : chunks, isBonusChunk));
        }

        public void UnsubscribeChunksAction(List<Vector2i> chunks, bool removeOffset = true)
        {
            // Unlike RentChunks, offset removal is on by default here.
            Send(_actionFactory.CreateUnSubscribeChunksAction(removeOffset ? RemoveOffset(chunks) : chunks));
        }

        public void ApplyItemToBlockAction(Vector2i chunkPosition, Vector3i blockPosition, pItem handItem, int tdl)
        {
            // Only the chunk position is shifted; the block position inside the chunk and tdl pass
            // through unchanged.
            Send(_actionFactory.CreateApplyItemToBlockAction(RemoveOffset(chunkPosition), blockPosition, handItem, tdl));
        }

        public void ApplyItemToEntityAction(long entityId, Vector2i chunkPosition, pItem handItem)
        {
            // The entity id needs no shift; only the chunk position is converted.
            Send(_actionFactory.CreateApplyItemToEntityAction(entityId, RemoveOffset(chunkPosition), handItem));
        }

        public void CancelFriendship(long targetUserId)
        {
            Send(_actionFactory.CreateCancelFriendshipAction(targetUserId));
        }

        public void ChangeArmorAction(int slot)
        {
            Send(_actionFactory.CreateChangeArmorAction(slot));
        }

        public void ChangeChunkSharing(bool isSharingChunksWithFriends)
        {
            Send(_actionFactory.CreateChangeChunkSharingAction(isSharingChunksWithFriends));
        }

        public void ChangePasswordAction(string oldPassword, string newPassword)
        {
            // Both passwords go to the factory with no null or empty check here.
            Send(_actionFactory.ChangePasswordAction(oldPassword, newPassword));
        }

        public void ResetPasswordAction(string email)
        {
            Send(_actionFactory.ResetPasswordAction(email));
        }

        public void ChangeRentedChunkTitle(Vector2i position, string title)
        {
            Send(_actionFactory.CreateChangeRentedChunkTitleAction(position, title));
        }

        public void ChatAction(string message)
        {
            Send(_actionFactory.CreateChatAction(message));
        }

        public void CleanupRentedChunksAction(List<Vector2i> chunkPositions)
        {
            Send(_actionFactory.CleanupRentedChunksAction(chunkPositions));
        }

        public void CloseEntityAction(Vector3i blockPosition, Vector2i chunkPosition)
        {
            Send(_actionFactory.CreateCloseBlockEntityAction(blockPosition, RemoveOffset(chunkPosition)));
        }

        public void ConsumeHandItemAction()
        {
            Send(_actionFactory.CreateConsumeHandItemAction());
        }

        public void CraftItemAction(int recipeId)
        {
            Send(_actionFactory.CreateCraftItemAction(recipeId));
        }

        /// <summary>
        /// Disconnect goes through the same state gate as every other action, and it is dropped in
        /// a state that does not allow it.
        /// </summary>
        public void DisconnectAction()
        {
            Send(_actionFactory.CreateDisconnectAction());
        }

        public void DropItemAction(int slot, int count)
        {
            Send(_actionFactory.CreateDropItemAction(slot, count));
        }

        public void ExchangeAction(long exchangeId, int amount)
        {
            Send(_actionFactory.CreateExchangeAction(exchangeId, amount));
        }

        public void FacebookRegisterAction(string fbId, string fbName, string accessToken, string deviceId)
        {
            // The Facebook id, name, token and device id pass through untouched, with no null or
            // empty check here.
            Send(_actionFactory.CreateFacebookRegisterAction(fbId, fbName, accessToken, deviceId));
        }

        public void EmailRegisterAction(string nickname, string email, string password = null)
        {
            // The password defaults to null, which is passed to the factory as it is.
            Send(_actionFactory.CreateEmailRegisterAction(nickname, email, password));
        }

        public void FallAction(float fallHeight, Vector2i chunkPos, Vector3 blockPos, byte yaw, byte pitch)
        {
            // The fall height, block position, yaw and pitch go through as given; only the chunk
            // is shifted.
            Send(_actionFactory.CreateFallDownAction(fallHeight, RemoveOffset(chunkPos), blockPos, yaw, pitch));
        }

        public void FindFriend(string nickname)
        {
            Send(_actionFactory.CreateFindFriendAction(nickname));
        }

        public void ForceLeaveMapAction()
        {
            // This builds the same action as LeaveMapAction.
            Send(_actionFactory.CreateLeaveMapAction());
        }

        public void FriendChat(long targetUserId, string message)
        {
            Send(_actionFactory.CreateFriendChatAction(targetUserId, message));
        }

        public void FriendshipReply(long targetUserId, bool isAccepted)
        {
            Send(_actionFactory.CreateFriendshipReplyAction(targetUserId, isAccepted));
        }

        public void FriendshipRequest(long targetUserId)
        {
            Send(_actionFactory.CreateFriendshipRequestAction(targetUserId));
        }

        public void GetPortalStatusAction(pDirection direction)
        {
            Send(_actionFactory.CreateGetPortalStatusAction(direction));
        }

        public void GuestRegisterAction(string deviceUniqueIdentifier, string playerName)
        {
            Send(_actionFactory.CreateGuestRegisterAction(deviceUniqueIdentifier, playerName));
        }

        public void HandAction(ActionType actionType, int slotId)
        {
            // The three HandAction overloads map one to one onto the factory overloads that take
            // the same extra argument.
            Send(_actionFactory.CreateHandAction(actionType, slotId));
        }

        public void HandAction(ActionType actionType, pItem item)
        {
            Send(_actionFactory.CreateHandAction(actionType, item));
        }

        public void HandAction(ActionType actionType)
        {
            Send(_actionFactory.CreateHandAction(actionType));
        }

        public void HitEntityAction(long entityId, Vector2i chunkPosition)
        {
            Send(_actionFactory.CreateHitEntityAction(entityId, RemoveOffset(chunkPosition)));
        }

        public void JoinMapAction(long roomId, int modeId)
        {
            // The room and mode ids go through unchecked. Whether joining is allowed is decided in
            // Send by the action's required state.
            Send(_actionFactory.CreateJoinMapAction(roomId, modeId));
        }

        public void LeaveMapAction()
        {
            Send(_actionFactory.CreateLeaveMapAction());
        }

        public void LoginAction(SessionType sessionType)
        {
            Send(_actionFactory.CreateLoginAction(sessionType));
        }

        public void LogoutAction()
        {
            Send(_actionFactory.CreateLogoutAction());
        }

        public void MoveInventoryItemAction(Vector2i chunkPosition, Vector3i blockPosition, int sourceSlot, int itemId, int count, bool toPlayerInventory, int targetSlot = 0)
        {
            Send(_actionFactory.CreateMoveInventoryItemAction(RemoveOffset(chunkPosition), blockPosition, sourceSlot, itemId, count, toPlayerInventory, targetSlot));
        }

        public void MovePrivateChestItemAction(int sourceSlot, int itemId, int count, bool toPlayerInventory, int targetSlot = -1)
        {
            // Its targetSlot default is -1, where MoveInventoryItemAction uses 0; either value is
            // passed on untouched.
            Send(_actionFactory.CreateMovePrivateChestItemAction(sourceSlot, itemId, count, toPlayerInventory, targetSlot));
        }

        public void OpenEntityAction(Vector3i blockPosition, Vector2i chunkPositon)
        {
            Send(_actionFactory.CreateOpenBlockEntityAction(blockPosition, RemoveOffset(chunkPositon)));
        }

        public void PickItemAction(long id, Vector2i chunkPosition)
        {
            Send(_actionFactory.CreatePickItemAction(id, RemoveOffset(chunkPosition)));
        }

        public void PingAction(bool isUserActive = false)
        {
            // Called with no argument, this sends isUserActive as false.
            Send(_actionFactory.CreatePingAction(isUserActive));
        }

        public void PlayerActivatedAction()
        {
            Send(_actionFactory.CreatePlayerActivatedAction());
        }

        public void PlayerMoveAction(Vector2i chunkPos, Vector3 blockPos, byte yaw, byte pitch, long movedAtTime, bool? isLanding, pMovementType? movementType, short bodyContactsData)
        {
            // The nullable landing flag and movement type reach the factory as given, null
            // included.
            Send(_actionFactory.CreatePlayerMoveAction(RemoveOffset(chunkPos), blockPos, yaw, pitch, movedAtTime, isLanding, movementType, bodyContactsData));
        }

        public void PurchaseAction(string receipt, bool isGooglePlay)
        {
            Send(_actionFactory.CreatePurchaseAction(receipt, isGooglePlay));
        }

        public void PutBlockAction(Vector3i blockPosition, Vector2i chunkPositon, byte blockType, byte metaData)
        {
            Send(_actionFactory.CreatePutBlockAction(blockPosition, RemoveOffset(chunkPositon), blockType, metaData));
        }

        public void RespawnAction()
        {
            Send(_actionFactory.CreateRespawnAction());
        }

        public void RestoreSessionAction(long userId, long sessionSecret)
        {
            Send(_actionFactory.CreateRestoreSessionAction(userId, sessionSecret));
        }

        public void RewardedActivityAction(pPayableTaskType type)
        {
            Send(_actionFactory.CreateRewardedActivityAction(type));
        }

        public void SetupProtocolAction(int protocolVersion)
        {
            Send(_actionFactory.CreateSetupProtocolAction(protocolVersion));
        }

        public void ShootAction(Vector2i chunkPos, Vector3 projectilePosition, byte yaw, byte pitch, Vector3 shootVelocity)
        {
            // The projectile position and velocity go through as given; only the chunk position is
            // shifted.
            Send(_actionFactory.CreateShootAction(RemoveOffset(chunkPos), projectilePosition, yaw, pitch, shootVelocity));
        }

        public void SubscribeChunksAction(List<Vector2i> chunks)
        {
            // Subscribing always shifts the chunks, while UnsubscribeChunksAction can skip the
            // shift.
            Send(_actionFactory.CreateSubscribeChunksAction(RemoveOffset(chunks)));
        }

        public void SuicideAction()
        {
            Send(_actionFactory.CreateSuicideAction());
        }

        public void TeleportAction(long playerId, bool ignoreTimeLimit = false)
        {
            Send(_actionFactory.CreateTeleportAction(playerId, ignoreTimeLimit));
        }

        public void TeleportAction(pDirection direction)
        {
            Send(_actionFactory.CreateTeleportAction(direction));
        }

        public void TeleportAction(bool ignoreTimeLimit = false, bool needsWritableChunks = false)
        {
            // A call with no arguments resolves to this overload, since it is the only
            // TeleportAction overload whose parameters all have defaults.
            Send(_actionFactory.CreateTeleportAction(ignoreTimeLimit, needsWritableChunks));
        }

        public void TeleportAction(Vector2i chunkPosition, bool ignoreTimeLimit = false)
        {
            Send(_actionFactory.CreateTeleportAction(chunkPosition, ignoreTimeLimit));
        }

        public void UpdateHotbarAction(IEnumerable<int> hotBar)
        {
            // The hotbar sequence is handed over as it is; it is not copied or counted here.
            Send(_actionFactory.CreateUpdateHotbarAction(hotBar));
        }

        public void UseBlockAction(Vector3i blockPosition, Vector2i chunkPositon)
        {
            Send(_actionFactory.CreateUseBlockAction(blockPosition, RemoveOffset(chunkPositon)));
        }

        public void EntityCommandAction(long entityId, Vector2i chunkPosition)
        {
            Send(_actionFactory.CreateEntityCommandAction(entityId, RemoveOffset(chunkPosition)));
        }

        public void ListPlayersAction()
        {
            Send(_actionFactory.CreateListPlayersAction());
        }

        public void UpdateUserAccountAction(string nickname = null, long? skin = null, string fcmId = null, Gender gender = Gender.NotSpecified, int age = 0, bool? isAway = null)
        {
            // Every parameter is optional, and the defaults (null, NotSpecified, 0) are forwarded
            // to the factory unchanged.
            Send(_actionFactory.CreateUpdateUserAccountAction(nickname, skin, fcmId, gender, age, isAway));
        }

        public void ListRoomsRequestAction(pRoomListType type)
        {
            Send(_actionFactory.CreateListRoomsAction(type));
        }

        public void CreateRoomAction(pRoom room)
        {
            Send(_actionFactory.CreateRoomAction(room));
        }

        public void EditRoomAction(pRoom room)
        {
            Send(_actionFactory.CreateEditRoomAction(room));
        }

        public void DeleteRoomAction(long roomId)
        {
            Send(_actionFactory.CreateDeleteRoomAction(roomId));
        }

        public void GetShopDataAction(int shopId)
        {
            Send(_actionFactory.CreateGetShopDataAction(shopId));
        }

        public void PlayerDeactivatedAction()
        {
            Send(_actionFactory.CreatePlayerDeactivatedAction());
        }

        public void LikeRoomAction(long roomId)
        {
            Send(_actionFactory.CreateLikeRoomAction(roomId));
        }

        /// <summary>
        /// Hands the action to the network service when the game state allows it.
        /// </summary>
        protected virtual void Send(ProtoAction action)
        {
            // The state check runs before the network service check, so a rejected action raises
            // RequiredGameStateProblem even when no service is set.
            if (!CheckState(action.RequiredGameState))
            {
                SLogger.LogError(SLogger.LogComponents.Network,
                    string.Format("{0} needs state {1}, but the state is {2}", action.ProtoActionType, action.RequiredGameState, _gameState));
                // The local copy keeps a concurrent unsubscribe from nulling the event between the
                // check and the call.
                Action handler = RequiredGameStateProblem;
                if (handler != null)
                {
                    handler();
                }
                return;
            }
            // Whether an action is logged is decided by the action itself.
            if (action.Logging)
            {
                SLogger.Log(SLogger.LogComponents.Actions, () => "Send: " + action);
            }
            // The service is read once into a local, so a concurrent InitializeNetworkService
            // cannot change it between the null check and the call.
            INetworkService networkService = _networkService;
            if (networkService == null)
            {
                SLogger.LogError(SLogger.LogComponents.Network, "No network service to send " + action.ProtoActionType);
                return;
            }
            networkService.SendAction(action);
        }

        private Vector2i RemoveOffset(Vector2i chunkPosition)
        {
            // Every single-position action method goes through here, so all of them share one
            // conversion.
            return _toolsService.CoordinatesOffsetService.RemoveOffset(chunkPosition);
        }

        private List<Vector2i> RemoveOffset(List<Vector2i> chunkPositions)
        {
            // This builds a new list in the same order. An empty input gives an empty list, and a
            // null input makes Select throw ArgumentNullException.
            return chunkPositions.Select(position => RemoveOffset(position)).ToList();
        }
    }
}
