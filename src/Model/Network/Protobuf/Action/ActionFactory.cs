/*
 * Builds the client's outgoing network actions, one method per message kind. Most methods pass
 * their arguments straight to an action constructor and return it typed as ProtoAction; the
 * friendship methods return concrete types. A few add logic: setup, login and email registration
 * read language, auth and device values from the injected options. Login and purchase also pick a
 * variant by session type or runtime platform, and chat returns null for blank text.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Network.Protobuf.Action.Friendship;
using Planet.Model.Network.protobuf.Action;
using Planet.Model.Network.Protobuf.Action.OwnedRooms;
using Planet.Model.Options;
using Planet.Tools;
using Planet.Tools.Map;
using protocol;
using UnityEngine;

namespace Planet.Model.Network.Protobuf.Action
{
  internal class ActionFactory : IActionFactory
  {
    /// <summary>
    /// Read inside each method rather than copied at construction, so changes to the options object
    /// show up in actions created afterwards.
    /// </summary>
    private readonly IOptions _options;

    public ActionFactory(IOptions options)
    {
      this._options = options;
    }

    /// <summary>
    /// This method and the other friendship and friend chat methods return their concrete action
    /// types instead of ProtoAction.
    /// </summary>
    public FriendChatAction CreateFriendChatAction(long targetUserId, string message)
    {
      return new FriendChatAction(targetUserId, message);
    }

    public FriendshipReplyAction CreateFriendshipReplyAction(long targetUserId, bool isAccepted)
    {
      return new FriendshipReplyAction(targetUserId, isAccepted);
    }

    public FriendshipRequestAction CreateFriendshipRequestAction(long targetUserId)
    {
      return new FriendshipRequestAction(targetUserId);
    }

    public FindUserAction CreateFindFriendAction(string nickname)
    {
      return new FindUserAction(nickname);
    }

    /// <summary>
    /// The language comes from the options, and the protocol version defaults to 1 when the caller
    /// gives none.
    /// </summary>
    public ProtoAction CreateSetupProtocolAction(int protocolVersion = 1)
    {
      return (ProtoAction) new SetupProtocolAction(this._options.CurrentLanguage, protocolVersion);
    }

    /// <summary>
    /// Guest and Email both send the auth id, auth key and unique identifier from the options with
    /// no Facebook id, and differ only in credential type. Facebook also passes FacebookId and logs
    /// it together with the auth id.
    /// </summary>
    public ProtoAction CreateLoginAction(SessionType sessionType)
    {
      switch (sessionType)
      {
        case SessionType.Guest:
          return (ProtoAction) new LoginAction(pCredentialsType.DEVICE_ID, this._options.UserAuthId, this._options.UserAuthKey, this._options.UniqueIdentifier, null);
        case SessionType.Facebook:
          SLogger.Log(SLogger.LogComponents.Network, (System.Func<string>) (() => "Login action UserAuthId: " + this._options.UserAuthId + " FacebookId: " + this._options.FacebookId));
          return (ProtoAction) new LoginAction(pCredentialsType.FACEBOOK, this._options.UserAuthId, this._options.UserAuthKey, this._options.UniqueIdentifier, this._options.FacebookId);
        case SessionType.Email:
          return (ProtoAction) new LoginAction(pCredentialsType.EMAIL, this._options.UserAuthId, this._options.UserAuthKey, this._options.UniqueIdentifier, null);
        default:
          // Reached for None and for any session type not listed above.
          throw new System.Exception("Can`t login if session type is None");
      }
    }

    public ProtoAction CreateLogoutAction()
    {
      return (ProtoAction) new LogoutAction();
    }

    public ProtoAction CreatePingAction(bool isUserActive = false)
    {
      return (ProtoAction) new PingAction(isUserActive);
    }

    public ProtoAction CreateUpdateHotbarAction(IEnumerable<int> hotBar)
    {
      return (ProtoAction) new UpdateHotbarAction(hotBar);
    }

    public ProtoAction CleanupRentedChunksAction(List<Vector2i> chunkPositions)
    {
      return (ProtoAction) new CleanupRentedChunksAction(chunkPositions);
    }

    /// <summary>
    /// Blank text is rejected: null, "" and "   " (which trims to "") all return null, so callers
    /// must check before sending. Accepted text is passed untrimmed, so " hi " stays " hi ".
    /// </summary>
    public ProtoAction CreateChatAction(string message)
    {
      if (message == null || message.Trim() == string.Empty)
        return (ProtoAction) null;
      return (ProtoAction) new ProtoChatAction(message);
    }

    public ProtoAction CreateApplyItemToEntityAction(long entityId, Vector2i chunkPosition, pItem handItem)
    {
      return (ProtoAction) new ApplyItemToEntityAction(entityId, chunkPosition, handItem);
    }

    public CancelFriendshipAction CreateCancelFriendshipAction(long targetUserId)
    {
      return new CancelFriendshipAction(targetUserId);
    }

    public ProtoAction CreateConsumeHandItemAction()
    {
      return (ProtoAction) new ConsumeHandItemAction();
    }

    public ProtoAction ChangePasswordAction(string oldPassword, string newPassword)
    {
      return (ProtoAction) new ChangePasswordAction(oldPassword, newPassword);
    }

    public ProtoAction ResetPasswordAction(string email)
    {
      return (ProtoAction) new ResetPasswordAction(email);
    }

    public ProtoAction CreateUpdateUserAccountAction(string nickname, long? skin, string fcmId, Gender gender, int age, bool? isAway)
    {
      return (ProtoAction) new UpdateUserAccountAction(nickname, skin, fcmId, gender, age, isAway);
    }

    public ProtoAction CreateExchangeAction(long exchangeId, int amount)
    {
      return (ProtoAction) new ExchangeAction(exchangeId, amount);
    }

    public ProtoAction CreateRewardedActivityAction(protocol.pPayableTaskType type)
    {
      return (ProtoAction) new RewardTaskAction(type);
    }

    /// <summary>
    /// Three overloads build a HandAction from a slot id, from an item, or from the action type.
    /// </summary>
    public ProtoAction CreateHandAction(ActionType actionType, int slotId)
    {
      return (ProtoAction) new HandAction(slotId);
    }

    public ProtoAction CreateHandAction(ActionType actionType, pItem item)
    {
      return (ProtoAction) new HandAction(item);
    }

    public ProtoAction CreateHandAction(ActionType actionType)
    {
      return (ProtoAction) new HandAction(actionType);
    }

    public ProtoAction CreateJoinMapAction(long roomId, int modeId)
    {
      return (ProtoAction) new JoinMapAction(roomId, modeId);
    }

    public ProtoAction CreateLeaveMapAction()
    {
      return (ProtoAction) new LeaveMapAction();
    }

    /// <summary>
    /// Every argument, including the nullable landing flag and movement type, is passed to the
    /// action unchanged.
    /// </summary>
    public ProtoAction CreatePlayerMoveAction(Vector2i chunkPos, Vector3 blockPos, byte yaw, byte pitch, long movedAtTime, bool? isLanding, pMovementType? movementType, short bodyContactsData)
    {
      return (ProtoAction) new PlayerMoveAction(chunkPos, blockPos, yaw, pitch, movedAtTime, isLanding, movementType, bodyContactsData);
    }

    public ProtoAction CreatePutBlockAction(Vector3i blockPosition, Vector2i chunkPositon, byte blockType, byte blockData)
    {
      return (ProtoAction) new PutBlockAction(blockPosition, chunkPositon, blockType, blockData);
    }

    /// <summary>
    /// Guest registration uses device-id credentials with the given device id and name, and sends
    /// no email or password.
    /// </summary>
    public ProtoAction CreateGuestRegisterAction(string deviceId, string name)
    {
      return (ProtoAction) new RegisterAction(pCredentialsType.DEVICE_ID, deviceId, name, (string) null, (string) null);
    }

    /// <summary>
    /// Facebook registration uses a separate RegisterAction constructor that takes the Facebook id,
    /// name, access token and device id.
    /// </summary>
    public ProtoAction CreateFacebookRegisterAction(string fbId, string fbName, string accessToken, string deviceId)
    {
      return (ProtoAction) new RegisterAction(fbId, fbName, accessToken, deviceId);
    }

    /// <summary>
    /// Email registration takes its device value from the options' UniqueIdentifier rather than
    /// from a parameter, and the password defaults to null.
    /// </summary>
    public ProtoAction CreateEmailRegisterAction(string nickname, string email, string password = null)
    {
      return (ProtoAction) new RegisterAction(pCredentialsType.EMAIL, this._options.UniqueIdentifier, nickname, email, password);
    }

    public ProtoAction CreateRestoreSessionAction(long userId, long sessionSecret)
    {
      return (ProtoAction) new RestoreSessionAction(userId, sessionSecret);
    }

    public ProtoAction CreateSubscribeChunksAction(List<Vector2i> chunks)
    {
      return (ProtoAction) new SubscribeChunksAction(chunks);
    }

    /// <summary>
    /// Four teleport overloads choose the target: flags only, a chunk position, a player id, or a
    /// direction.
    /// </summary>
    public ProtoAction CreateTeleportAction(bool ignoreTimeLimit = false, bool needsWritableChunks = false)
    {
      return (ProtoAction) new TeleportAction(ignoreTimeLimit, needsWritableChunks);
    }

    public ProtoAction CreateTeleportAction(Vector2i chunkPositon, bool ignoreTimeLimit = false)
    {
      return (ProtoAction) new TeleportAction(chunkPositon, ignoreTimeLimit);
    }

    public ProtoAction CreateTeleportAction(long playerId, bool ignoreTimeLimit = false)
    {
      return (ProtoAction) new TeleportAction(playerId, ignoreTimeLimit);
    }

    public ProtoAction CreateTeleportAction(pDirection direction)
    {
      return (ProtoAction) new TeleportAction(direction);
    }

    public ProtoAction CreateUnSubscribeChunksAction(List<Vector2i> chunkPositions)
    {
      return (ProtoAction) new UnSubscribeChunksAction(chunkPositions);
    }

    public ProtoAction CreateUseBlockAction(Vector3i blockPosition, Vector2i chunkPositon)
    {
      return (ProtoAction) new UseBlockAction(blockPosition, chunkPositon);
    }

    public ProtoAction CreateDisconnectAction()
    {
      return (ProtoAction) new DisconnectAction();
    }

    public ProtoAction CreatePurchaseAction(string receipt, bool isGooglePlay)
    {
      // The choice follows the running platform. For example, Android with isGooglePlay false
      // yields an Amazon purchase, while an iPhone player always yields App Store whatever the
      // flag. Any platform not listed throws ArgumentOutOfRangeException.
      switch (UnityEngine.Application.platform)
      {
        case RuntimePlatform.WindowsEditor:
        case RuntimePlatform.Android:
        case RuntimePlatform.OSXEditor:
          if (isGooglePlay)
            return (ProtoAction) new GooglePlayPurchaseAction(receipt);
          return (ProtoAction) new AmazonPurchaseAction(receipt);
        case RuntimePlatform.IPhonePlayer:
        case RuntimePlatform.OSXPlayer:
          return (ProtoAction) new AppStorePurchaseAction(receipt);
        default:
          throw new System.ArgumentOutOfRangeException();
      }
    }

    public ProtoAction CreateOpenBlockEntityAction(Vector3i blockPosition, Vector2i chunkPositon)
    {
      return (ProtoAction) new OpenBlockEntityAction(blockPosition, chunkPositon);
    }

    public ProtoAction CreateCloseBlockEntityAction(Vector3i blockPosition, Vector2i chunkPositon)
    {
      return (ProtoAction) new CloseBlockEntityAction(blockPosition, chunkPositon);
    }

    public ProtoAction CreateChangeArmorAction(int slot)
    {
      return (ProtoAction) new ChangeArmorAction(slot);
    }

    public ProtoAction CreatePickItemAction(long entityId, Vector2i chunkPositon)
    {
      return (ProtoAction) new PickItemAction(entityId, chunkPositon);
    }

    public ProtoAction CreateDropItemAction(int slot, int count)
    {
      return (ProtoAction) new DropItemAction(slot, count);
    }

    public ProtoAction CreateShootAction(Vector2i chunkPos, Vector3 projectilePosition, byte yaw, byte pitch, Vector3 shootVelocity)
    {
      return (ProtoAction) new ShootAction(chunkPos, projectilePosition, yaw, pitch, shootVelocity);
    }

    public ProtoAction CreateCraftItemAction(int recipeId)
    {
      return (ProtoAction) new CraftItemAction(recipeId);
    }

    public ProtoAction CreateHitEntityAction(long entityId, Vector2i chunkPosition)
    {
      return (ProtoAction) new HitEntityAction(entityId, chunkPosition);
    }

    public ProtoAction CreateRespawnAction()
    {
      return (ProtoAction) new RespawnAction();
    }

    public ProtoAction CreateFallDownAction(float fallHeight, Vector2i chunkPos, Vector3 blockPos, byte yaw, byte pitch)
    {
      return (ProtoAction) new FallDownAction(fallHeight, chunkPos, blockPos, yaw, pitch);
    }

    public ProtoAction CreatePlayerActivatedAction()
    {
      return (ProtoAction) new PlayerActivatedAction();
    }

    public ProtoAction CreatePlayerDeactivatedAction()
    {
      return (ProtoAction) new PlayerDeactivatedAction();
    }

    public ProtoAction CreateGetPortalStatusAction(pDirection direction)
    {
      return (ProtoAction) new GetPortalStatusAction(direction);
    }

    public ProtoAction CreateGetShopDataAction(int shopId)
    {
      return (ProtoAction) new GetShopDataAction(shopId);
    }

    /// <summary>
    /// targetSlot defaults to -1 and is passed through unchanged, as in the private chest variant
    /// below.
    /// </summary>
    public ProtoAction CreateMoveInventoryItemAction(Vector2i chunkPosition, Vector3i blockPosition, int sourceSlot, int itemId, int count, bool toPlayerInventory, int targetSlot = -1)
    {
      return (ProtoAction) new MoveInventoryItemAction(chunkPosition, blockPosition, sourceSlot, itemId, count, toPlayerInventory, targetSlot);
    }

    public ProtoAction CreateMovePrivateChestItemAction(int sourceSlot, int itemId, int count, bool toPlayerInventory, int targetSlot = -1)
    {
      return (ProtoAction) new MovePrivateChestItemAction(sourceSlot, itemId, count, toPlayerInventory, targetSlot);
    }

    public ProtoAction CreateChangeChunkSharingAction(bool isSharingChunksWithFriends)
    {
      return (ProtoAction) new ChangeChunkSharingAction(isSharingChunksWithFriends);
    }

    public ProtoAction CreateApplyItemToBlockAction(Vector2i chunkPosition, Vector3i blockPosition, pItem handItem, int tdl)
    {
      return (ProtoAction) new ApplyItemToBlockAction(chunkPosition, blockPosition, handItem, tdl);
    }

    public ProtoAction CreateSuicideAction()
    {
      return (ProtoAction) new SuicideAction();
    }

    public ProtoAction CreateRentChunksAction(int days, List<Vector2i> chunks, bool isBonusChunk)
    {
      // The fully qualified name selects the type from the lowercase protobuf namespace, one of
      // the two imported Action namespaces.
      return (ProtoAction) new Planet.Model.Network.protobuf.Action.RentChunksAction(days, chunks, isBonusChunk);
    }

    public ProtoAction CreateChangeRentedChunkTitleAction(Vector2i position, string title)
    {
      return (ProtoAction) new ChangeRentedChunkTitleAction(position, title);
    }

    public ProtoAction CreateEntityCommandAction(long entityId, Vector2i chunkPosition)
    {
      return (ProtoAction) new EntityCommandAction(entityId, chunkPosition);
    }

    public ProtoAction CreateListPlayersAction()
    {
      return (ProtoAction) new ListPlayersAction();
    }

    /// <summary>
    /// Inside new, CreateRoomAction names the action class that shares this method's name.
    /// </summary>
    public ProtoAction CreateRoomAction(pRoom room)
    {
      return (ProtoAction) new CreateRoomAction(room);
    }

    public ProtoAction CreateEditRoomAction(pRoom room)
    {
      return (ProtoAction) new EditRoomAction(room);
    }

    public ProtoAction CreateDeleteRoomAction(long roomId)
    {
      return (ProtoAction) new DeleteRoomAction(roomId);
    }

    public ProtoAction CreateListRoomsAction(pRoomListType type)
    {
      return (ProtoAction) new ListRoomsAction(type);
    }

    public ProtoAction CreateLikeRoomAction(long roomId)
    {
      // The fully qualified name picks the OwnedRooms type of this name.
      return (ProtoAction) new Planet.Model.Network.Protobuf.Action.OwnedRooms.LikeRoomAction(roomId);
    }
  }
}
