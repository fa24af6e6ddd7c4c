/*
 * Builds outgoing network messages, one method per client request: session and account setup, chat
 * and friends, rooms and maps, chunk subscription and renting, movement, combat, inventory and
 * block use. Five friendship methods return their own types from the Friendship namespace; every
 * other method returns ProtoAction. World positions are passed as a Vector2i chunk coordinate
 * together with a block coordinate (Vector3i or Vector3), so callers must supply both halves.
 * Several parameters are optional and have defaults.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Network.Protobuf.Action.Friendship;
using Planet.Tools.Map;
using protocol;
using UnityEngine;

namespace Planet.Model.Network.Protobuf.Action
{
    public interface IActionFactory
    {
        /// <summary>
        /// ChangePasswordAction and ResetPasswordAction lack the Create prefix that the other
        /// builders use.
        /// </summary>
        ProtoAction ChangePasswordAction(string oldPassword, string newPassword);
        ProtoAction CleanupRentedChunksAction(List<Vector2i> chunkPositions);
        /// <summary>
        /// Needs the chunk position as well as the block position, plus the held item in its
        /// protocol form pItem and an int tdl.
        /// </summary>
        ProtoAction CreateApplyItemToBlockAction(Vector2i chunkPosition, Vector3i blockPosition, pItem handItem, int tdl);
        ProtoAction CreateApplyItemToEntityAction(long entityId, Vector2i chunkPosition, pItem handItem);
        CancelFriendshipAction CreateCancelFriendshipAction(long targetUserId);
        ProtoAction CreateChangeArmorAction(int slot);
        ProtoAction CreateChangeChunkSharingAction(bool isSharingChunksWithFriends);
        ProtoAction CreateChangeRentedChunkTitleAction(Vector2i position, string title);
        ProtoAction CreateChatAction(string message);
        ProtoAction CreateCloseBlockEntityAction(Vector3i blockPosition, Vector2i chunkPositon);
        ProtoAction CreateConsumeHandItemAction();
        ProtoAction CreateCraftItemAction(int recipeId);
        ProtoAction CreateDeleteRoomAction(long roomId);
        ProtoAction CreateDisconnectAction();
        ProtoAction CreateDropItemAction(int slot, int count);
        ProtoAction CreateEditRoomAction(pRoom room);
        /// <summary>
        /// password defaults to null, so a registration action can be built from nickname and email
        /// alone.
        /// </summary>
        ProtoAction CreateEmailRegisterAction(string nickname, string email, string password = null);
        ProtoAction CreateEntityCommandAction(long entityId, Vector2i chunkPosition);
        ProtoAction CreateExchangeAction(long exchangeId, int amount);
        ProtoAction CreateFacebookRegisterAction(string fbId, string fbName, string accessToken, string deviceId);
        /// <summary>
        /// Fall, move and shoot actions take yaw and pitch as single bytes, not floats. Callers
        /// must reduce angles to the 0 to 255 byte range before calling.
        /// </summary>
        ProtoAction CreateFallDownAction(float fallHeight, Vector2i chunkPos, Vector3 blockPos, byte yaw, byte pitch);
        FindUserAction CreateFindFriendAction(string nickname);
        FriendChatAction CreateFriendChatAction(long targetUserId, string message);
        FriendshipReplyAction CreateFriendshipReplyAction(long targetUserId, bool isAccepted);
        FriendshipRequestAction CreateFriendshipRequestAction(long targetUserId);
        ProtoAction CreateGetPortalStatusAction(pDirection direction);
        ProtoAction CreateGetShopDataAction(int shopId);
        ProtoAction CreateGuestRegisterAction(string deviceId, string name);
        /// <summary>
        /// The three CreateHandAction overloads take the action type alone, with an inventory slot
        /// id, or with a protocol item.
        /// </summary>
        ProtoAction CreateHandAction(ActionType actionType, int slotId);
        ProtoAction CreateHandAction(ActionType actionType, pItem item);
        ProtoAction CreateHandAction(ActionType actionType);
        ProtoAction CreateHitEntityAction(long entityId, Vector2i chunkPosition);
        ProtoAction CreateJoinMapAction(long roomId, int modeId);
        ProtoAction CreateLeaveMapAction();
        ProtoAction CreateLikeRoomAction(long roomId);
        ProtoAction CreateListPlayersAction();
        ProtoAction CreateListRoomsAction(pRoomListType type);
        ProtoAction CreateLoginAction(SessionType sessionType);
        ProtoAction CreateLogoutAction();
        /// <summary>
        /// targetSlot defaults to 0 here but to -1 in the private chest variant below, so omitting
        /// it yields different argument values in the two methods.
        /// </summary>
        ProtoAction CreateMoveInventoryItemAction(Vector2i chunkPosition, Vector3i blockPosition, int sourceSlot, int itemId, int count, bool toPlayerInventory, int targetSlot = 0);
        ProtoAction CreateMovePrivateChestItemAction(int sourceSlot, int itemId, int count, bool toPlayerInventory, int targetSlot = -1);
        ProtoAction CreateOpenBlockEntityAction(Vector3i blockPosition, Vector2i chunkPositon);
        ProtoAction CreatePickItemAction(long entityId, Vector2i chunkPositon);
        /// <summary>
        /// isUserActive is false when the argument is omitted.
        /// </summary>
        ProtoAction CreatePingAction(bool isUserActive = false);
        ProtoAction CreatePlayerActivatedAction();
        ProtoAction CreatePlayerDeactivatedAction();
        /// <summary>
        /// isLanding and movementType are nullable, so a caller can leave either unset. movedAtTime
        /// is a long and bodyContactsData a short.
        /// </summary>
        ProtoAction CreatePlayerMoveAction(Vector2i chunkPos, Vector3 blockPos, byte yaw, byte pitch, long movedAtTime, bool? isLanding, pMovementType? movementType, short bodyContactsData);
        ProtoAction CreatePurchaseAction(string receipt, bool isGooglePlay);
        ProtoAction CreatePutBlockAction(Vector3i blockPosition, Vector2i chunkPositon, byte blockType, byte blockData);
        ProtoAction CreateRentChunksAction(int days, List<Vector2i> chunks, bool isBonusChunk);
        ProtoAction CreateRespawnAction();
        ProtoAction CreateRestoreSessionAction(long userId, long sessionSecret);
        ProtoAction CreateRewardedActivityAction(pPayableTaskType type);
        ProtoAction CreateRoomAction(pRoom room);
        /// <summary>
        /// protocolVersion defaults to 1 when omitted.
        /// </summary>
        ProtoAction CreateSetupProtocolAction(int protocolVersion = 1);
        ProtoAction CreateShootAction(Vector2i chunkPos, Vector3 projectilePosition, byte yaw, byte pitch, Vector3 shootVelocity);
        /// <summary>
        /// Subscribe and unsubscribe both take a list of chunk positions, so many chunks can go
        /// into a single action.
        /// </summary>
        ProtoAction CreateSubscribeChunksAction(List<Vector2i> chunks);
        ProtoAction CreateSuicideAction();
        /// <summary>
        /// The four CreateTeleportAction overloads differ by target: a player id, flags only, a
        /// chunk position, or a direction. A call with no arguments binds to the flags-only
        /// overload, because it is the only one whose parameters are all optional. The direction
        /// overload is the only one without an ignoreTimeLimit flag.
        /// </summary>
        ProtoAction CreateTeleportAction(long playerId, bool ignoreTimeLimit = false);
        ProtoAction CreateTeleportAction(bool ignoreTimeLimit = false, bool needsWritableChunks = false);
        ProtoAction CreateTeleportAction(Vector2i chunkPositon, bool ignoreTimeLimit = false);
        ProtoAction CreateTeleportAction(pDirection direction);
        ProtoAction CreateUnSubscribeChunksAction(List<Vector2i> chunkPositions);
        ProtoAction CreateUpdateHotbarAction(IEnumerable<int> hotBar);
        /// <summary>
        /// skin and isAway are nullable, so a caller can pass null for them. The other fields
        /// always need a value.
        /// </summary>
        ProtoAction CreateUpdateUserAccountAction(string nickname, long? skin, string fcmId, Gender gender, int age, bool? isAway);
        ProtoAction CreateUseBlockAction(Vector3i blockPosition, Vector2i chunkPositon);
        ProtoAction ResetPasswordAction(string email);
    }
}
