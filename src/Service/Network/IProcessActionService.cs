/*
 * Declares the outgoing side of the client protocol: one method per kind of request, covering
 * movement, blocks, inventory, chat, friends, rooms, purchases, accounts and login.
 * InitializeNetworkService accepts an INetworkService, SetGameState and CheckState deal in
 * GameState, and RequiredGameStateProblem is the only event; the interface itself does not tie
 * these together. Many methods take a Vector2i chunk position together with a separate Vector3i or
 * Vector3 block position.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Tools;
using Planet.Tools.Map;
using protocol;
using UnityEngine;

namespace Planet.Service.Network
{
    public interface IProcessActionService
    {
        event Action RequiredGameStateProblem;

        void ApplyItemToBlockAction(Vector2i chunkPosition, Vector3i blockPosition, pItem handItem, int tdl);
        void ApplyItemToEntityAction(long entityId, Vector2i chunkPosition, pItem handItem);
        void CancelFriendship(long targetUserId);
        void ChangeArmorAction(int slot);
        void ChangeChunkSharing(bool isSharingChunksWithFriends);
        void ChangePasswordAction(string oldPassword, string newPassword);
        void ResetPasswordAction(string email);
        void ChangeRentedChunkTitle(Vector2i position, string title);
        void ChatAction(string message);
        void CleanupRentedChunksAction(List<Vector2i> chunkPositions);
        void CloseEntityAction(Vector3i blockPosition, Vector2i chunkPosition);
        void ConsumeHandItemAction();
        void CraftItemAction(int recipeId);
        void DisconnectAction();
        void DropItemAction(int slot, int count);
        void ExchangeAction(long exchangeId, int amount);
        void FacebookRegisterAction(string fbId, string fbName, string accessToken, string deviceId);
        /// <summary>
        /// password defaults to null, so it may be left out.
        /// </summary>
        void EmailRegisterAction(string nickname, string email, string password = null);
        /// <summary>
        /// Yaw and pitch are bytes here, in PlayerMoveAction and in ShootAction, so callers must
        /// fit both angles into 0 to 255.
        /// </summary>
        void FallAction(float fallHeight, Vector2i chunkPos, Vector3 blockPos, byte yaw, byte pitch);
        void FindFriend(string nickname);
        void ForceLeaveMapAction();
        void FriendChat(long targetUserId, string message);
        void FriendshipReply(long targetUserId, bool isAccepted);
        void FriendshipRequest(long targetUserId);
        void GetPortalStatusAction(pDirection direction);
        void GuestRegisterAction(string deviceUniqueIdentifier, string playerName);
        /// <summary>
        /// The three HandAction overloads differ only in what follows the ActionType: a slot index,
        /// a pItem, or nothing.
        /// </summary>
        void HandAction(ActionType actionType, int slotId);
        void HandAction(ActionType actionType, pItem item);
        void HandAction(ActionType actionType);
        void HitEntityAction(long entityId, Vector2i chunkPosition);
        void InitializeNetworkService(INetworkService networkService);
        void JoinMapAction(long roomId, int modeId);
        void LeaveMapAction();
        void LoginAction(SessionType sessionType);
        void LogoutAction();
        /// <summary>
        /// targetSlot defaults to 0 here but to -1 in MovePrivateChestItemAction, so leaving it out
        /// passes different values in the two calls.
        /// </summary>
        void MoveInventoryItemAction(Vector2i chunkPosition, Vector3i blockPosition, int sourceSlot, int itemId, int count, bool toPlayerInventory, int targetSlot = 0);
        void MovePrivateChestItemAction(int sourceSlot, int itemId, int count, bool toPlayerInventory, int targetSlot = -1);
        void OpenEntityAction(Vector3i blockPosition, Vector2i chunkPositon);
        void PickItemAction(long id, Vector2i chunkPosition);
        /// <summary>
        /// isUserActive defaults to false.
        /// </summary>
        void PingAction(bool isUserActive = false);
        void PlayerActivatedAction();
        /// <summary>
        /// isLanding and movementType are nullable, so null is accepted for either;
        /// bodyContactsData is a short.
        /// </summary>
        void PlayerMoveAction(Vector2i chunkPos, Vector3 blockPos, byte yaw, byte pitch, long movedAtTime, bool? isLanding, pMovementType? movementType, short bodyContactsData);
        void PurchaseAction(string receipt, bool isGooglePlay);
        void PutBlockAction(Vector3i blockPosition, Vector2i chunkPositon, byte blockType, byte metaData);
        /// <summary>
        /// Both flags default to false; days is a plain int with no declared range.
        /// </summary>
        void RentChunks(List<Vector2i> chunks, int days, bool isBonusChunk = false, bool removeCoordinatesOffset = false);
        void RespawnAction();
        void RestoreSessionAction(long userId, long sessionSecret);
        void RewardedActivityAction(pPayableTaskType type);
        void SetupProtocolAction(int protocolVersion);
        void ShootAction(Vector2i chunkPos, Vector3 projectilePosition, byte yaw, byte pitch, Vector3 shootVelocity);
        void SubscribeChunksAction(List<Vector2i> chunks);
        void SuicideAction();
        /// <summary>
        /// Four TeleportAction overloads take a player id, a direction, no target, or a chunk
        /// position. A call with no arguments or with only bools binds to the no-target overload,
        /// because bool does not convert to long, pDirection or Vector2i; for example,
        /// TeleportAction(true) sets ignoreTimeLimit there.
        /// </summary>
        void TeleportAction(long playerId, bool ignoreTimeLimit = false);
        void TeleportAction(pDirection direction);
        void TeleportAction(bool ignoreTimeLimit = false, bool needsWritableChunks = false);
        void TeleportAction(Vector2i chunkPosition, bool ignoreTimeLimit = false);
        /// <summary>
        /// removeOffset defaults to true, whereas the similar flag on RentChunks defaults to false
        /// and SubscribeChunksAction has none.
        /// </summary>
        void UnsubscribeChunksAction(List<Vector2i> chunks, bool removeOffset = true);
        void UpdateHotbarAction(IEnumerable<int> hotBar);
        void UseBlockAction(Vector3i blockPosition, Vector2i chunkPositon);
        void EntityCommandAction(long entityId, Vector2i chunkPosition);
        void ListPlayersAction();
        /// <summary>
        /// Every parameter is optional; the defaults are null, Gender.NotSpecified and 0.
        /// </summary>
        void UpdateUserAccountAction(string nickname = null, long? skin = null, string fcmId = null, Gender gender = Gender.NotSpecified, int age = 0, bool? isAway = null);
        void ListRoomsRequestAction(pRoomListType type);
        void SetGameState(GameState gameState);
        /// <summary>
        /// Returns a bool for the same GameState type that SetGameState takes.
        /// </summary>
        bool CheckState(GameState gameState);
        void CreateRoomAction(pRoom room);
        void EditRoomAction(pRoom room);
        void DeleteRoomAction(long roomId);
        void GetShopDataAction(int shopId);
        void PlayerDeactivatedAction();
        void LikeRoomAction(long roomId);
    }
}
