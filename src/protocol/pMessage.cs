/*
 * Wraps every message kind in one envelope: a type value at tag 1 plus one reference member per
 * action or event at tags 2 to 140, each a nested protobuf-net message. Nothing in the class links
 * type to the members. Any number of members may be non-null; each non-null one is written under
 * its tag and null ones are left out. The nested Type enum numbers message kinds separately from
 * the member tags and adds alias names that share values. Unknown tags are kept in extensionObject
 * so they survive a read and re-write.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pMessage")]
	public partial class pMessage : IExtensible
	{
		/// <summary>
		/// The enum numbers are a different scheme from the member tags: HAND_ACTION is 23, while
		/// hand_action sits at tag 50. No Type member is 0, so a new pMessage holds a type that
		/// matches no name until it is set.
		/// </summary>
		private pMessage.Type _type;
		[ProtoMember(1, Name = @"type")]
		public pMessage.Type type
		{
			get { return _type; }
			set { _type = value; }
		}

		/// <summary>
		/// Tags 2 and 3 hold the generic failed and succeeded events; the same-named Type values
		/// are 67 and 68. Keys for tags 1 to 15 take one byte and keys from 16 on take two.
		/// </summary>
		private pActionFailedEvent _action_failed_event;
		[ProtoMember(2, Name = @"action_failed_event")]
		public pActionFailedEvent action_failed_event
		{
			get { return _action_failed_event; }
			set { _action_failed_event = value; }
		}

		private pActionSucceededEvent _action_succeeded_event;
		[ProtoMember(3, Name = @"action_succeeded_event")]
		public pActionSucceededEvent action_succeeded_event
		{
			get { return _action_succeeded_event; }
			set { _action_succeeded_event = value; }
		}

		/// <summary>
		/// Camel-case member at tag 4. The Type value with the matching name,
		/// ACTIVATE_PLAYER_ACTION, is 1.
		/// </summary>
		private pActivatePlayerAction _activatePlayerAction;
		[ProtoMember(4, Name = @"activatePlayerAction")]
		public pActivatePlayerAction activatePlayerAction
		{
			get { return _activatePlayerAction; }
			set { _activatePlayerAction = value; }
		}

		/// <summary>
		/// Tags 5, 6 and 49 hold store-specific in-app purchase actions. No Type name matches tags
		/// 5 and 6, while tag 49 matches Type 22.
		/// </summary>
		private pAmazonInappAction _amazon_inapp_action;
		[ProtoMember(5, Name = @"amazon_inapp_action")]
		public pAmazonInappAction amazon_inapp_action
		{
			get { return _amazon_inapp_action; }
			set { _amazon_inapp_action = value; }
		}

		private pAppStoreInappAction _app_store_inapp_action;
		[ProtoMember(6, Name = @"app_store_inapp_action")]
		public pAppStoreInappAction app_store_inapp_action
		{
			get { return _app_store_inapp_action; }
			set { _app_store_inapp_action = value; }
		}

		/// <summary>
		/// Tags 7 and 8 match by name the Type values ApplyItemToBlock, 44, and ApplyItemToEntity,
		/// 45.
		/// </summary>
		private pApplyItemToBlockAction _apply_item_to_block_action;
		[ProtoMember(7, Name = @"apply_item_to_block_action")]
		public pApplyItemToBlockAction apply_item_to_block_action
		{
			get { return _apply_item_to_block_action; }
			set { _apply_item_to_block_action = value; }
		}

		private pApplyItemToEntityAction _apply_item_to_entity_action;
		[ProtoMember(8, Name = @"apply_item_to_entity_action")]
		public pApplyItemToEntityAction apply_item_to_entity_action
		{
			get { return _apply_item_to_entity_action; }
			set { _apply_item_to_entity_action = value; }
		}

		/// <summary>
		/// Tags 9 and 10. The same-named Type values are BLOCK_ENTITY_OPENED_EVENT 70 and
		/// BLOCK_ENTITY_UPDATED_EVENT 71.
		/// </summary>
		private pBlockEntityOpenedEvent _block_entity_opened_event;
		[ProtoMember(9, Name = @"block_entity_opened_event")]
		public pBlockEntityOpenedEvent block_entity_opened_event
		{
			get { return _block_entity_opened_event; }
			set { _block_entity_opened_event = value; }
		}

		private pBlockEntityUpdatedEvent _block_entity_updated_event;
		[ProtoMember(10, Name = @"block_entity_updated_event")]
		public pBlockEntityUpdatedEvent block_entity_updated_event
		{
			get { return _block_entity_updated_event; }
			set { _block_entity_updated_event = value; }
		}

		/// <summary>
		/// Tag 11. The Type value BONUS_GRANTED_EVENT is 72.
		/// </summary>
		private pBonusGrantedEvent _bonus_granted_event;
		[ProtoMember(11, Name = @"bonus_granted_event")]
		public pBonusGrantedEvent bonus_granted_event
		{
			get { return _bonus_granted_event; }
			set { _bonus_granted_event = value; }
		}

		/// <summary>
		/// Tag 12. The Type value BULK_BLOCK_UPDATES_EVENT is 73.
		/// </summary>
		private pBulkBlockUpdatesEvent _bulk_block_updates_event;
		[ProtoMember(12, Name = @"bulk_block_updates_event")]
		public pBulkBlockUpdatesEvent bulk_block_updates_event
		{
			get { return _bulk_block_updates_event; }
			set { _bulk_block_updates_event = value; }
		}

		/// <summary>
		/// Tag 13. CANCEL_FRIENDSHIP_ACTION is 2 and is also reachable through the alias
		/// CANCEL_FRIENDSHIP.
		/// </summary>
		private pCancelFriendshipAction _cancel_friendship_action;
		[ProtoMember(13, Name = @"cancel_friendship_action")]
		public pCancelFriendshipAction cancel_friendship_action
		{
			get { return _cancel_friendship_action; }
			set { _cancel_friendship_action = value; }
		}

		/// <summary>
		/// Tag 14. No Type member carries this exact name.
		/// </summary>
		private pChangeArmorAction _change_armor_action;
		[ProtoMember(14, Name = @"change_armor_action")]
		public pChangeArmorAction change_armor_action
		{
			get { return _change_armor_action; }
			set { _change_armor_action = value; }
		}

		/// <summary>
		/// Tag 15 is the last tag whose key fits in one byte, so every member after this one needs
		/// a two-byte key. The matching Type value is ChangePassword, 58.
		/// </summary>
		private pChangePasswordAction _change_password_action;
		[ProtoMember(15, Name = @"change_password_action")]
		public pChangePasswordAction change_password_action
		{
			get { return _change_password_action; }
			set { _change_password_action = value; }
		}

		/// <summary>
		/// Tag 16. CHAT_ACTION is 3, and pMsgChatAction is a second name for 3. The alias CHAT is
		/// not 3: it belongs to friend_chat_action.
		/// </summary>
		private pChatAction _chat_action;
		[ProtoMember(16, Name = @"chat_action")]
		public pChatAction chat_action
		{
			get { return _chat_action; }
			set { _chat_action = value; }
		}

		/// <summary>
		/// Tags 17 and 18. CHAT_EVENT is 74 and CHAT_FAILED_EVENT is 75.
		/// </summary>
		private pChatEvent _chat_event;
		[ProtoMember(17, Name = @"chat_event")]
		public pChatEvent chat_event
		{
			get { return _chat_event; }
			set { _chat_event = value; }
		}

		private pChatFailedEvent _chat_failed_event;
		[ProtoMember(18, Name = @"chat_failed_event")]
		public pChatFailedEvent chat_failed_event
		{
			get { return _chat_failed_event; }
			set { _chat_failed_event = value; }
		}

		/// <summary>
		/// Tag 19. CHUNK_DATA_EVENT is 76.
		/// </summary>
		private pChunkDataEvent _chunk_data_event;
		[ProtoMember(19, Name = @"chunk_data_event")]
		public pChunkDataEvent chunk_data_event
		{
			get { return _chunk_data_event; }
			set { _chunk_data_event = value; }
		}

		/// <summary>
		/// Tags 20 and 21. CLEANUP_RENTED_CHUNKS_ACTION is 4, with the alias
		/// CleanupRentedChunksRequest, and the failed event is 77.
		/// </summary>
		private pCleanupRentedChunksAction _cleanup_rented_chunks_action;
		[ProtoMember(20, Name = @"cleanup_rented_chunks_action")]
		public pCleanupRentedChunksAction cleanup_rented_chunks_action
		{
			get { return _cleanup_rented_chunks_action; }
			set { _cleanup_rented_chunks_action = value; }
		}

		private pCleanupRentedChunksFailedEvent _cleanup_rented_chunks_failed_event;
		[ProtoMember(21, Name = @"cleanup_rented_chunks_failed_event")]
		public pCleanupRentedChunksFailedEvent cleanup_rented_chunks_failed_event
		{
			get { return _cleanup_rented_chunks_failed_event; }
			set { _cleanup_rented_chunks_failed_event = value; }
		}

		/// <summary>
		/// Tag 22. CLOSE_BLOCK_ENTITY_ACTION is 5, and CloseBlockEntity and
		/// pMsgCloseBlockEntityAction are both 5 as well.
		/// </summary>
		private pCloseBlockEntityAction _close_block_entity_action;
		[ProtoMember(22, Name = @"close_block_entity_action")]
		public pCloseBlockEntityAction close_block_entity_action
		{
			get { return _close_block_entity_action; }
			set { _close_block_entity_action = value; }
		}

		/// <summary>
		/// Tag 23. CONSUME_HAND_ITEM_ACTION is 6, also named ConsumeHandItem.
		/// </summary>
		private pConsumeHandItemAction _consume_hand_item_action;
		[ProtoMember(23, Name = @"consume_hand_item_action")]
		public pConsumeHandItemAction consume_hand_item_action
		{
			get { return _consume_hand_item_action; }
			set { _consume_hand_item_action = value; }
		}

		/// <summary>
		/// Tag 24. CRAFT_ITEM_ACTION is 7, which has three more names: CraftItem, CraftingRequest
		/// and pMsgCraftItemAction.
		/// </summary>
		private pCraftItemAction _craft_item_action;
		[ProtoMember(24, Name = @"craft_item_action")]
		public pCraftItemAction craft_item_action
		{
			get { return _craft_item_action; }
			set { _craft_item_action = value; }
		}

		/// <summary>
		/// Tag 25. CRAFTING_FAILED_EVENT is 79.
		/// </summary>
		private pCraftingFailedEvent _crafting_failed_event;
		[ProtoMember(25, Name = @"crafting_failed_event")]
		public pCraftingFailedEvent crafting_failed_event
		{
			get { return _crafting_failed_event; }
			set { _crafting_failed_event = value; }
		}

		/// <summary>
		/// Tag 26. CREATE_ROOM_ACTION is 8, also named CreateRoomRequest and CREATE_ROOM.
		/// </summary>
		private pCreateRoomAction _create_room_action;
		[ProtoMember(26, Name = @"create_room_action")]
		public pCreateRoomAction create_room_action
		{
			get { return _create_room_action; }
			set { _create_room_action = value; }
		}

		/// <summary>
		/// Camel-case like tag 4, at tag 27. DEACTIVATE_PLAYER_ACTION is 9.
		/// </summary>
		private pDeactivatePlayerAction _deactivatePlayerAction;
		[ProtoMember(27, Name = @"deactivatePlayerAction")]
		public pDeactivatePlayerAction deactivatePlayerAction
		{
			get { return _deactivatePlayerAction; }
			set { _deactivatePlayerAction = value; }
		}

		/// <summary>
		/// Tag 28. DELETE_ROOM_ACTION is 10, also named DELETE_ROOM.
		/// </summary>
		private pDeleteRoomAction _delete_room_action;
		[ProtoMember(28, Name = @"delete_room_action")]
		public pDeleteRoomAction delete_room_action
		{
			get { return _delete_room_action; }
			set { _delete_room_action = value; }
		}

		/// <summary>
		/// Tag 29. DISCONNECT_ACTION is 11.
		/// </summary>
		private pDisconnectAction _disconnect_action;
		[ProtoMember(29, Name = @"disconnect_action")]
		public pDisconnectAction disconnect_action
		{
			get { return _disconnect_action; }
			set { _disconnect_action = value; }
		}

		/// <summary>
		/// Tag 30. DROP_ITEM_ACTION is 12, also named DropItem and pMsgDropItemAction.
		/// </summary>
		private pDropItemAction _drop_item_action;
		[ProtoMember(30, Name = @"drop_item_action")]
		public pDropItemAction drop_item_action
		{
			get { return _drop_item_action; }
			set { _drop_item_action = value; }
		}

		/// <summary>
		/// Tag 31. EDIT_ROOM_ACTION is 13, also named EDIT_ROOM.
		/// </summary>
		private pEditRoomAction _edit_room_action;
		[ProtoMember(31, Name = @"edit_room_action")]
		public pEditRoomAction edit_room_action
		{
			get { return _edit_room_action; }
			set { _edit_room_action = value; }
		}

		/// <summary>
		/// Tag 32. ENTITY_COMMAND_ACTION is 14, also named EntityCommand.
		/// </summary>
		private pEntityCommandAction _entity_command_action;
		[ProtoMember(32, Name = @"entity_command_action")]
		public pEntityCommandAction entity_command_action
		{
			get { return _entity_command_action; }
			set { _entity_command_action = value; }
		}

		/// <summary>
		/// Tag 33. ENTITY_DAMAGED_EVENT is 83.
		/// </summary>
		private pEntityDamagedEvent _entity_damaged_event;
		[ProtoMember(33, Name = @"entity_damaged_event")]
		public pEntityDamagedEvent entity_damaged_event
		{
			get { return _entity_damaged_event; }
			set { _entity_damaged_event = value; }
		}

		/// <summary>
		/// Tag 34. EXPLOSION_EVENT is 86.
		/// </summary>
		private pExplosionEvent _explosion_event;
		[ProtoMember(34, Name = @"explosion_event")]
		public pExplosionEvent explosion_event
		{
			get { return _explosion_event; }
			set { _explosion_event = value; }
		}

		/// <summary>
		/// Tag 35. FALL_DOWN_ACTION is 15, also named FallDown and pMsgFallDownAction.
		/// </summary>
		private pFallDownAction _fall_down_action;
		[ProtoMember(35, Name = @"fall_down_action")]
		public pFallDownAction fall_down_action
		{
			get { return _fall_down_action; }
			set { _fall_down_action = value; }
		}

		/// <summary>
		/// Tag 36. FIND_USER_ACTION is 16, also named FIND_FRIEND.
		/// </summary>
		private pFindUserAction _find_user_action;
		[ProtoMember(36, Name = @"find_user_action")]
		public pFindUserAction find_user_action
		{
			get { return _find_user_action; }
			set { _find_user_action = value; }
		}

		/// <summary>
		/// Tag 37. FIND_USER_SUCCEEDED_EVENT is 87.
		/// </summary>
		private pFindUserSucceededEvent _find_user_succeeded_event;
		[ProtoMember(37, Name = @"find_user_succeeded_event")]
		public pFindUserSucceededEvent find_user_succeeded_event
		{
			get { return _find_user_succeeded_event; }
			set { _find_user_succeeded_event = value; }
		}

		/// <summary>
		/// Tag 38. FRIEND_CHAT_ACTION is 19, and the alias CHAT also means 19, not CHAT_ACTION's 3.
		/// </summary>
		private pFriendChatAction _friend_chat_action;
		[ProtoMember(38, Name = @"friend_chat_action")]
		public pFriendChatAction friend_chat_action
		{
			get { return _friend_chat_action; }
			set { _friend_chat_action = value; }
		}

		/// <summary>
		/// Tag 39. FRIEND_CHAT_EVENT is 91.
		/// </summary>
		private pFriendChatEvent _friend_chat_event;
		[ProtoMember(39, Name = @"friend_chat_event")]
		public pFriendChatEvent friend_chat_event
		{
			get { return _friend_chat_event; }
			set { _friend_chat_event = value; }
		}

		/// <summary>
		/// Tag 40. FRIEND_LIST_EVENT is 92.
		/// </summary>
		private pFriendListEvent _friend_list_event;
		[ProtoMember(40, Name = @"friend_list_event")]
		public pFriendListEvent friend_list_event
		{
			get { return _friend_list_event; }
			set { _friend_list_event = value; }
		}

		/// <summary>
		/// Tag 41. FRIEND_UPDATED_EVENT is 93, also named FRIENDSHIP_UPDATED_EVENT.
		/// </summary>
		private pFriendUpdatedEvent _friend_updated_event;
		[ProtoMember(41, Name = @"friend_updated_event")]
		public pFriendUpdatedEvent friend_updated_event
		{
			get { return _friend_updated_event; }
			set { _friend_updated_event = value; }
		}

		/// <summary>
		/// Tag 42. FRIENDSHIP_CANCELLED_EVENT is 88.
		/// </summary>
		private pFriendshipCancelledEvent _friendship_cancelled_event;
		[ProtoMember(42, Name = @"friendship_cancelled_event")]
		public pFriendshipCancelledEvent friendship_cancelled_event
		{
			get { return _friendship_cancelled_event; }
			set { _friendship_cancelled_event = value; }
		}

		/// <summary>
		/// Tag 43. FRIENDSHIP_REPLY_ACTION is 17, also named REPLY_FRIENDSHIP.
		/// </summary>
		private pFriendshipReplyAction _friendship_reply_action;
		[ProtoMember(43, Name = @"friendship_reply_action")]
		public pFriendshipReplyAction friendship_reply_action
		{
			get { return _friendship_reply_action; }
			set { _friendship_reply_action = value; }
		}

		/// <summary>
		/// Tag 44. FRIENDSHIP_REPLY_EVENT is 89.
		/// </summary>
		private pFriendshipReplyEvent _friendship_reply_event;
		[ProtoMember(44, Name = @"friendship_reply_event")]
		public pFriendshipReplyEvent friendship_reply_event
		{
			get { return _friendship_reply_event; }
			set { _friendship_reply_event = value; }
		}

		/// <summary>
		/// Tag 45. FRIENDSHIP_REQUEST_ACTION is 18, also named ASK_FRIENDSHIP.
		/// </summary>
		private pFriendshipRequestAction _friendship_request_action;
		[ProtoMember(45, Name = @"friendship_request_action")]
		public pFriendshipRequestAction friendship_request_action
		{
			get { return _friendship_request_action; }
			set { _friendship_request_action = value; }
		}

		/// <summary>
		/// Tag 46. FRIENDSHIP_REQUEST_EVENT is 90.
		/// </summary>
		private pFriendshipRequestEvent _friendship_request_event;
		[ProtoMember(46, Name = @"friendship_request_event")]
		public pFriendshipRequestEvent friendship_request_event
		{
			get { return _friendship_request_event; }
			set { _friendship_request_event = value; }
		}

		/// <summary>
		/// Tag 47. GET_PORTAL_STATUS_ACTION is 20.
		/// </summary>
		private pGetPortalStatusAction _get_portal_status_action;
		[ProtoMember(47, Name = @"get_portal_status_action")]
		public pGetPortalStatusAction get_portal_status_action
		{
			get { return _get_portal_status_action; }
			set { _get_portal_status_action = value; }
		}

		/// <summary>
		/// Tag 48. GET_SHOP_DATA_ACTION is 21.
		/// </summary>
		private pGetShopDataAction _get_shop_data_action;
		[ProtoMember(48, Name = @"get_shop_data_action")]
		public pGetShopDataAction get_shop_data_action
		{
			get { return _get_shop_data_action; }
			set { _get_shop_data_action = value; }
		}

		/// <summary>
		/// Tag 49. Its Type value is 22, also named ProductPurchaseRequest.
		/// </summary>
		private pGooglePlayInappAction _google_play_inapp_action;
		[ProtoMember(49, Name = @"google_play_inapp_action")]
		public pGooglePlayInappAction google_play_inapp_action
		{
			get { return _google_play_inapp_action; }
			set { _google_play_inapp_action = value; }
		}

		/// <summary>
		/// Tag 50. HAND_ACTION is 23, with three more names: PunchBlock, HandRequest and
		/// pMsgHandAction.
		/// </summary>
		private pHandAction _hand_action;
		[ProtoMember(50, Name = @"hand_action")]
		public pHandAction hand_action
		{
			get { return _hand_action; }
			set { _hand_action = value; }
		}

		/// <summary>
		/// Tag 51, matching HAND_ACTION_FAILED_EVENT 94. Its body is pHandActionFailedEvent, which
		/// holds only an ActionError.
		/// </summary>
		private pHandActionFailedEvent _hand_action_failed_event;
		[ProtoMember(51, Name = @"hand_action_failed_event")]
		public pHandActionFailedEvent hand_action_failed_event
		{
			get { return _hand_action_failed_event; }
			set { _hand_action_failed_event = value; }
		}

		/// <summary>
		/// Tag 52, matching HAND_EVENT 95. pHandEvent carries a user_id and a HandGesture.
		/// </summary>
		private pHandEvent _hand_event;
		[ProtoMember(52, Name = @"hand_event")]
		public pHandEvent hand_event
		{
			get { return _hand_event; }
			set { _hand_event = value; }
		}

		/// <summary>
		/// Tag 53, matching HIT_ENTITY_ACTION 24, also named HitEntity. pHitEntityAction carries a
		/// chunk position and an entity id.
		/// </summary>
		private pHitEntityAction _hit_entity_action;
		[ProtoMember(53, Name = @"hit_entity_action")]
		public pHitEntityAction hit_entity_action
		{
			get { return _hit_entity_action; }
			set { _hit_entity_action = value; }
		}

		/// <summary>
		/// Tag 54, matching INAPP_FAILED_EVENT 97. PURCHASE_FAILED_EVENT is an alias for the same
		/// 97. The body holds an ActionError, a receipt and should_retry.
		/// </summary>
		private pInappFailedEvent _inapp_failed_event;
		[ProtoMember(54, Name = @"inapp_failed_event")]
		public pInappFailedEvent inapp_failed_event
		{
			get { return _inapp_failed_event; }
			set { _inapp_failed_event = value; }
		}

		/// <summary>
		/// Tag 55, matching INAPP_SUCCEEDED_EVENT 98, also named PURCHASE_SUCCEEDED_EVENT. The body
		/// holds a list of int ids and a receipt.
		/// </summary>
		private pInappSucceededEvent _inapp_succeeded_event;
		[ProtoMember(55, Name = @"inapp_succeeded_event")]
		public pInappSucceededEvent inapp_succeeded_event
		{
			get { return _inapp_succeeded_event; }
			set { _inapp_succeeded_event = value; }
		}

		/// <summary>
		/// Tag 56, matching INAPPS_UPDATED_EVENT 96, also named PRODUCTS_UPDATED_EVENT. The body is
		/// a list of pInapp.
		/// </summary>
		private pInappsUpdatedEvent _inapps_updated_event;
		[ProtoMember(56, Name = @"inapps_updated_event")]
		public pInappsUpdatedEvent inapps_updated_event
		{
			get { return _inapps_updated_event; }
			set { _inapps_updated_event = value; }
		}

		/// <summary>
		/// Tag 57, matching INVENTORY_UPDATED_EVENT 99. The body holds slot and item stack lists
		/// and a breaking flag.
		/// </summary>
		private pInventoryUpdatedEvent _inventory_updated_event;
		[ProtoMember(57, Name = @"inventory_updated_event")]
		public pInventoryUpdatedEvent inventory_updated_event
		{
			get { return _inventory_updated_event; }
			set { _inventory_updated_event = value; }
		}

		/// <summary>
		/// Tag 58, matching JOIN_MAP_ACTION 25, which is also named JoinMapRequest, JoinRoomRequest
		/// and pMsgJoinMapAction. pJoinMapAction holds room_id and client_mode.
		/// </summary>
		private pJoinMapAction _join_map_action;
		[ProtoMember(58, Name = @"join_map_action")]
		public pJoinMapAction join_map_action
		{
			get { return _join_map_action; }
			set { _join_map_action = value; }
		}

		/// <summary>
		/// Tag 59, matching JOIN_MAP_FAILED_EVENT 100. The body holds only an ActionError.
		/// </summary>
		private pJoinMapFailedEvent _join_map_failed_event;
		[ProtoMember(59, Name = @"join_map_failed_event")]
		public pJoinMapFailedEvent join_map_failed_event
		{
			get { return _join_map_failed_event; }
			set { _join_map_failed_event = value; }
		}

		/// <summary>
		/// Tag 60, matching JOIN_MAP_SUCCEEDED_EVENT 101. The body holds a pPlayer and a tick.
		/// </summary>
		private pJoinMapSucceededEvent _join_map_succeeded_event;
		[ProtoMember(60, Name = @"join_map_succeeded_event")]
		public pJoinMapSucceededEvent join_map_succeeded_event
		{
			get { return _join_map_succeeded_event; }
			set { _join_map_succeeded_event = value; }
		}

		/// <summary>
		/// Tag 61, matching LEAVE_MAP_ACTION 26, also named pMsgLeaveMapAction. pLeaveMapAction has
		/// no fields, so a non-null instance is still written under tag 61 as a zero-length nested
		/// message, while null writes nothing.
		/// </summary>
		private pLeaveMapAction _leave_map_action;
		[ProtoMember(61, Name = @"leave_map_action")]
		public pLeaveMapAction leave_map_action
		{
			get { return _leave_map_action; }
			set { _leave_map_action = value; }
		}

		/// <summary>
		/// Tag 62, matching LEAVE_MAP_FAILED_EVENT 102. The body holds an ActionError.
		/// </summary>
		private pLeaveMapFailedEvent _leave_map_failed_event;
		[ProtoMember(62, Name = @"leave_map_failed_event")]
		public pLeaveMapFailedEvent leave_map_failed_event
		{
			get { return _leave_map_failed_event; }
			set { _leave_map_failed_event = value; }
		}

		/// <summary>
		/// Tag 63, matching LIKE_ROOM_ACTION 27. The body holds a room id.
		/// </summary>
		private pLikeRoomAction _like_room_action;
		[ProtoMember(63, Name = @"like_room_action")]
		public pLikeRoomAction like_room_action
		{
			get { return _like_room_action; }
			set { _like_room_action = value; }
		}

		/// <summary>
		/// Tag 64, matching LIST_PLAYERS_ACTION 28. Its body is empty, so only whether the member
		/// is null matters.
		/// </summary>
		private pListPlayersAction _list_players_action;
		[ProtoMember(64, Name = @"list_players_action")]
		public pListPlayersAction list_players_action
		{
			get { return _list_players_action; }
			set { _list_players_action = value; }
		}

		/// <summary>
		/// Tag 65, matching LIST_ROOMS_ACTION 29. The body holds one pRoomListType.
		/// </summary>
		private pListRoomsAction _list_rooms_action;
		[ProtoMember(65, Name = @"list_rooms_action")]
		public pListRoomsAction list_rooms_action
		{
			get { return _list_rooms_action; }
			set { _list_rooms_action = value; }
		}

		/// <summary>
		/// Tag 66, matching LOGIN_ACTION 31, also named pMsgLoginAction. The body wraps
		/// pLoginCredentials.
		/// </summary>
		private pLoginAction _login_action;
		[ProtoMember(66, Name = @"login_action")]
		public pLoginAction login_action
		{
			get { return _login_action; }
			set { _login_action = value; }
		}

		/// <summary>
		/// Tag 67, matching LOGIN_FAILED_EVENT 103. The body holds an ActionError and
		/// ban_time_left.
		/// </summary>
		private pLoginFailedEvent _login_failed_event;
		[ProtoMember(67, Name = @"login_failed_event")]
		public pLoginFailedEvent login_failed_event
		{
			get { return _login_failed_event; }
			set { _login_failed_event = value; }
		}

		/// <summary>
		/// Tag 68, matching LOGIN_SUCCEEDED_EVENT 104. The body holds a pUserAccount and a
		/// session_secret.
		/// </summary>
		private pLoginSucceededEvent _login_succeeded_event;
		[ProtoMember(68, Name = @"login_succeeded_event")]
		public pLoginSucceededEvent login_succeeded_event
		{
			get { return _login_succeeded_event; }
			set { _login_succeeded_event = value; }
		}

		/// <summary>
		/// Tag 69, matching LOGOUT_ACTION 32. Like tag 61, its body has no fields.
		/// </summary>
		private pLogoutAction _logout_action;
		[ProtoMember(69, Name = @"logout_action")]
		public pLogoutAction logout_action
		{
			get { return _logout_action; }
			set { _logout_action = value; }
		}

		/// <summary>
		/// Tag 70, matching MAP_ENTITY_REMOVED_EVENT 106. The body holds an id and a consumer_id.
		/// </summary>
		private pMapEntityRemovedEvent _map_entity_removed_event;
		[ProtoMember(70, Name = @"map_entity_removed_event")]
		public pMapEntityRemovedEvent map_entity_removed_event
		{
			get { return _map_entity_removed_event; }
			set { _map_entity_removed_event = value; }
		}

		/// <summary>
		/// Tag 71, matching MAP_ENTITY_UPDATED_EVENT 107. The body nests a full pMapEntity, so this
		/// member can be large.
		/// </summary>
		private pMapEntityUpdatedEvent _map_entity_updated_event;
		[ProtoMember(71, Name = @"map_entity_updated_event")]
		public pMapEntityUpdatedEvent map_entity_updated_event
		{
			get { return _map_entity_updated_event; }
			set { _map_entity_updated_event = value; }
		}

		/// <summary>
		/// Tag 72, matching MAP_LEFT_EVENT 108. The body holds is_room_accessible.
		/// </summary>
		private pMapLeftEvent _map_left_event;
		[ProtoMember(72, Name = @"map_left_event")]
		public pMapLeftEvent map_left_event
		{
			get { return _map_left_event; }
			set { _map_left_event = value; }
		}

		/// <summary>
		/// Tag 73, matching MAP_REJOINED_EVENT 109. The body holds a player, subscribed chunk
		/// positions and a tick.
		/// </summary>
		private pMapRejoinedEvent _map_rejoined_event;
		[ProtoMember(73, Name = @"map_rejoined_event")]
		public pMapRejoinedEvent map_rejoined_event
		{
			get { return _map_rejoined_event; }
			set { _map_rejoined_event = value; }
		}

		/// <summary>
		/// Tag 74, matching MOVE_INVENTORY_ITEM_ACTION 33. Its aliases Inventory,
		/// MoveInventoryItemRequest and pMsgMoveInventoryItemAction are all 33, and the alias
		/// Inventory is unrelated to the pInventory class.
		/// </summary>
		private pMoveInventoryItemAction _move_inventory_item_action;
		[ProtoMember(74, Name = @"move_inventory_item_action")]
		public pMoveInventoryItemAction move_inventory_item_action
		{
			get { return _move_inventory_item_action; }
			set { _move_inventory_item_action = value; }
		}

		/// <summary>
		/// Tag 75, matching MOVE_INVENTORY_ITEM_FAILED_EVENT 110, also named
		/// MoveInventoryItemFailedEvent.
		/// </summary>
		private pMoveInventoryItemFailedEvent _move_inventory_item_failed_event;
		[ProtoMember(75, Name = @"move_inventory_item_failed_event")]
		public pMoveInventoryItemFailedEvent move_inventory_item_failed_event
		{
			get { return _move_inventory_item_failed_event; }
			set { _move_inventory_item_failed_event = value; }
		}

		/// <summary>
		/// Tag 76, matching MOVE_PRIVATE_CHEST_ITEM_ACTION 34.
		/// </summary>
		private pMovePrivateChestItemAction _move_private_chest_item_action;
		[ProtoMember(76, Name = @"move_private_chest_item_action")]
		public pMovePrivateChestItemAction move_private_chest_item_action
		{
			get { return _move_private_chest_item_action; }
			set { _move_private_chest_item_action = value; }
		}

		/// <summary>
		/// Tag 77, matching MY_PLAYER_UPDATED_EVENT 111.
		/// </summary>
		private pMyPlayerUpdatedEvent _my_player_updated_event;
		[ProtoMember(77, Name = @"my_player_updated_event")]
		public pMyPlayerUpdatedEvent my_player_updated_event
		{
			get { return _my_player_updated_event; }
			set { _my_player_updated_event = value; }
		}

		/// <summary>
		/// Tag 78, matching NICKNAME_CORRECTED_EVENT 112.
		/// </summary>
		private pNicknameCorrectedEvent _nickname_corrected_event;
		[ProtoMember(78, Name = @"nickname_corrected_event")]
		public pNicknameCorrectedEvent nickname_corrected_event
		{
			get { return _nickname_corrected_event; }
			set { _nickname_corrected_event = value; }
		}

		/// <summary>
		/// Tag 79, matching NOTIFICATION_MESSAGE_EVENT 113, also named NOTIFICATION_MESSAGE.
		/// </summary>
		private pNotificationMessageEvent _notification_message_event;
		[ProtoMember(79, Name = @"notification_message_event")]
		public pNotificationMessageEvent notification_message_event
		{
			get { return _notification_message_event; }
			set { _notification_message_event = value; }
		}

		/// <summary>
		/// Tag 80. No Type name uses this member's wording.
		/// </summary>
		private pOldFriendPermissionsAction _old_friend_permissions_action;
		[ProtoMember(80, Name = @"old_friend_permissions_action")]
		public pOldFriendPermissionsAction old_friend_permissions_action
		{
			get { return _old_friend_permissions_action; }
			set { _old_friend_permissions_action = value; }
		}

		/// <summary>
		/// Tag 81. No Type name uses this wording; PURCHASE_ACTION, 41, is a separate value.
		/// </summary>
		private pOldPurchaseAction _old_purchase_action;
		[ProtoMember(81, Name = @"old_purchase_action")]
		public pOldPurchaseAction old_purchase_action
		{
			get { return _old_purchase_action; }
			set { _old_purchase_action = value; }
		}

		/// <summary>
		/// Tag 82, matching OLD_PURCHASE_FAILED_EVENT 114, also named EXCHANGE_FAILED_EVENT.
		/// </summary>
		private pOldPurchaseFailedEvent _old_purchase_failed_event;
		[ProtoMember(82, Name = @"old_purchase_failed_event")]
		public pOldPurchaseFailedEvent old_purchase_failed_event
		{
			get { return _old_purchase_failed_event; }
			set { _old_purchase_failed_event = value; }
		}

		/// <summary>
		/// Tag 83, matching OLD_PURCHASE_SUCCEEDED_EVENT 115, also named EXCHANGE_SUCCEEDED_EVENT.
		/// </summary>
		private pOldPurchaseSucceededEvent _old_purchase_succeeded_event;
		[ProtoMember(83, Name = @"old_purchase_succeeded_event")]
		public pOldPurchaseSucceededEvent old_purchase_succeeded_event
		{
			get { return _old_purchase_succeeded_event; }
			set { _old_purchase_succeeded_event = value; }
		}

		/// <summary>
		/// Tag 84, matching OPEN_BLOCK_ENTITY_ACTION 35, which has the aliases OpenBlockEntity,
		/// OpenBlockEntityRequest and pMsgOpenBlockEntityAction.
		/// </summary>
		private pOpenBlockEntityAction _open_block_entity_action;
		[ProtoMember(84, Name = @"open_block_entity_action")]
		public pOpenBlockEntityAction open_block_entity_action
		{
			get { return _open_block_entity_action; }
			set { _open_block_entity_action = value; }
		}

		/// <summary>
		/// Tag 85, matching OPEN_BLOCK_ENTITY_FAILED_EVENT 116, also named
		/// OpenBlockEntityFailedEvent.
		/// </summary>
		private pOpenBlockEntityFailedEvent _open_block_entity_failed_event;
		[ProtoMember(85, Name = @"open_block_entity_failed_event")]
		public pOpenBlockEntityFailedEvent open_block_entity_failed_event
		{
			get { return _open_block_entity_failed_event; }
			set { _open_block_entity_failed_event = value; }
		}

		/// <summary>
		/// Tag 86, matching PICK_ITEM_ACTION 36, also named PickItem, PickItemRequest and
		/// pMsgPickItemAction.
		/// </summary>
		private pPickItemAction _pick_item_action;
		[ProtoMember(86, Name = @"pick_item_action")]
		public pPickItemAction pick_item_action
		{
			get { return _pick_item_action; }
			set { _pick_item_action = value; }
		}

		/// <summary>
		/// Tag 87, matching PICK_ITEM_FAILED_EVENT 117, also named PickItemFailedEvent.
		/// </summary>
		private pPickItemFailedEvent _pick_item_failed_event;
		[ProtoMember(87, Name = @"pick_item_failed_event")]
		public pPickItemFailedEvent pick_item_failed_event
		{
			get { return _pick_item_failed_event; }
			set { _pick_item_failed_event = value; }
		}

		/// <summary>
		/// Tag 88, matching PING_ACTION 37, also named pMsgPingAction. PING_EVENT, 118, is a
		/// separate value.
		/// </summary>
		private pPingAction _ping_action;
		[ProtoMember(88, Name = @"ping_action")]
		public pPingAction ping_action
		{
			get { return _ping_action; }
			set { _ping_action = value; }
		}

		/// <summary>
		/// Tag 89, matching PLAYER_LIST_EVENT 119.
		/// </summary>
		private pPlayerListEvent _player_list_event;
		[ProtoMember(89, Name = @"player_list_event")]
		public pPlayerListEvent player_list_event
		{
			get { return _player_list_event; }
			set { _player_list_event = value; }
		}

		/// <summary>
		/// Tag 90, matching PLAYER_MOVE_ACTION 38, also named PlayerMoveRequest and
		/// pMsgPlayerMoveAction.
		/// </summary>
		private pPlayerMoveAction _player_move_action;
		[ProtoMember(90, Name = @"player_move_action")]
		public pPlayerMoveAction player_move_action
		{
			get { return _player_move_action; }
			set { _player_move_action = value; }
		}

		/// <summary>
		/// Tag 91, matching PLAYER_MOVE_EVENT 120, also named ENEMY_MOVE_EVENT.
		/// </summary>
		private pPlayerMoveEvent _player_move_event;
		[ProtoMember(91, Name = @"player_move_event")]
		public pPlayerMoveEvent player_move_event
		{
			get { return _player_move_event; }
			set { _player_move_event = value; }
		}

		/// <summary>
		/// Tag 92, matching PLAYER_MOVE_FAILED_EVENT 121. pMsgPlayerMoveFailedEvent is 166, a
		/// distinct number and not an alias of 121.
		/// </summary>
		private pPlayerMoveFailedEvent _player_move_failed_event;
		[ProtoMember(92, Name = @"player_move_failed_event")]
		public pPlayerMoveFailedEvent player_move_failed_event
		{
			get { return _player_move_failed_event; }
			set { _player_move_failed_event = value; }
		}

		/// <summary>
		/// Tag 93, matching PLAYER_REMOVED_EVENT 122, also named ENEMY_REMOVED_EVENT.
		/// </summary>
		private pPlayerRemovedEvent _player_removed_event;
		[ProtoMember(93, Name = @"player_removed_event")]
		public pPlayerRemovedEvent player_removed_event
		{
			get { return _player_removed_event; }
			set { _player_removed_event = value; }
		}

		/// <summary>
		/// Tag 94, matching PLAYER_UPDATED_EVENT 123.
		/// </summary>
		private pPlayerUpdatedEvent _player_updated_event;
		[ProtoMember(94, Name = @"player_updated_event")]
		public pPlayerUpdatedEvent player_updated_event
		{
			get { return _player_updated_event; }
			set { _player_updated_event = value; }
		}

		/// <summary>
		/// Tag 95, matching PORTAL_STATUS_EVENT 124.
		/// </summary>
		private pPortalStatusEvent _portal_status_event;
		[ProtoMember(95, Name = @"portal_status_event")]
		public pPortalStatusEvent portal_status_event
		{
			get { return _portal_status_event; }
			set { _portal_status_event = value; }
		}

		/// <summary>
		/// Tag 96, matching POSITION_CHANGED_EVENT 125.
		/// </summary>
		private pPositionChangedEvent _position_changed_event;
		[ProtoMember(96, Name = @"position_changed_event")]
		public pPositionChangedEvent position_changed_event
		{
			get { return _position_changed_event; }
			set { _position_changed_event = value; }
		}

		/// <summary>
		/// Tag 97, matching PRIVATE_CHEST_UPDATED_EVENT 126.
		/// </summary>
		private pPrivateChestUpdatedEvent _private_chest_updated_event;
		[ProtoMember(97, Name = @"private_chest_updated_event")]
		public pPrivateChestUpdatedEvent private_chest_updated_event
		{
			get { return _private_chest_updated_event; }
			set { _private_chest_updated_event = value; }
		}

		/// <summary>
		/// Tag 98. The Type name PURCHASE_FAILED_EVENT is only an alias for INAPP_FAILED_EVENT, 97,
		/// whose body type is pInappFailedEvent at tag 54, not the pPurchaseFailedEvent held here.
		/// </summary>
		private pPurchaseFailedEvent _purchase_failed_event;
		[ProtoMember(98, Name = @"purchase_failed_event")]
		public pPurchaseFailedEvent purchase_failed_event
		{
			get { return _purchase_failed_event; }
			set { _purchase_failed_event = value; }
		}

		/// <summary>
		/// Tag 99, matching PUT_BLOCK_ACTION 42, also named PutBlock, PutBlockRequest and
		/// pMsgPutBlockAction.
		/// </summary>
		private pPutBlockAction _put_block_action;
		[ProtoMember(99, Name = @"put_block_action")]
		public pPutBlockAction put_block_action
		{
			get { return _put_block_action; }
			set { _put_block_action = value; }
		}

		/// <summary>
		/// Tag 100, matching PUT_BLOCK_EVENT 130. The tag and the Type value differ by 30 here.
		/// </summary>
		private pPutBlockEvent _put_block_event;
		[ProtoMember(100, Name = @"put_block_event")]
		public pPutBlockEvent put_block_event
		{
			get { return _put_block_event; }
			set { _put_block_event = value; }
		}

		/// <summary>
		/// Tag 101, matching PUT_BLOCK_FAILED_EVENT 131.
		/// </summary>
		private pPutBlockFailedEvent _put_block_failed_event;
		[ProtoMember(101, Name = @"put_block_failed_event")]
		public pPutBlockFailedEvent put_block_failed_event
		{
			get { return _put_block_failed_event; }
			set { _put_block_failed_event = value; }
		}

		/// <summary>
		/// Tag 102, matching REGISTER_ACTION 50.
		/// </summary>
		private pRegisterAction _register_action;
		[ProtoMember(102, Name = @"register_action")]
		public pRegisterAction register_action
		{
			get { return _register_action; }
			set { _register_action = value; }
		}

		/// <summary>
		/// Tag 103, matching REGISTER_FAILED_EVENT 134.
		/// </summary>
		private pRegisterFailedEvent _register_failed_event;
		[ProtoMember(103, Name = @"register_failed_event")]
		public pRegisterFailedEvent register_failed_event
		{
			get { return _register_failed_event; }
			set { _register_failed_event = value; }
		}

		/// <summary>
		/// Tag 104, matching REGISTER_SUCCEEDED_EVENT 135.
		/// </summary>
		private pRegisterSucceededEvent _register_succeeded_event;
		[ProtoMember(104, Name = @"register_succeeded_event")]
		public pRegisterSucceededEvent register_succeeded_event
		{
			get { return _register_succeeded_event; }
			set { _register_succeeded_event = value; }
		}

		/// <summary>
		/// Tag 105, matching REMOTE_LOGOUT_EVENT 136.
		/// </summary>
		private pRemoteLogoutEvent _remote_logout_event;
		[ProtoMember(105, Name = @"remote_logout_event")]
		public pRemoteLogoutEvent remote_logout_event
		{
			get { return _remote_logout_event; }
			set { _remote_logout_event = value; }
		}

		/// <summary>
		/// Tag 106, matching RENT_CHUNKS_ACTION 51.
		/// </summary>
		private pRentChunksAction _rent_chunks_action;
		[ProtoMember(106, Name = @"rent_chunks_action")]
		public pRentChunksAction rent_chunks_action
		{
			get { return _rent_chunks_action; }
			set { _rent_chunks_action = value; }
		}

		/// <summary>
		/// Tag 107, matching RENT_CHUNKS_FAILED_EVENT 138. Among the Type values,
		/// RENTED_CHUNKS_EVENT, 137, comes before it, the reverse of the member tag order.
		/// </summary>
		private pRentChunksFailedEvent _rent_chunks_failed_event;
		[ProtoMember(107, Name = @"rent_chunks_failed_event")]
		public pRentChunksFailedEvent rent_chunks_failed_event
		{
			get { return _rent_chunks_failed_event; }
			set { _rent_chunks_failed_event = value; }
		}

		/// <summary>
		/// Tag 108, matching RENTED_CHUNKS_EVENT 137.
		/// </summary>
		private pRentedChunksEvent _rented_chunks_event;
		[ProtoMember(108, Name = @"rented_chunks_event")]
		public pRentedChunksEvent rented_chunks_event
		{
			get { return _rented_chunks_event; }
			set { _rented_chunks_event = value; }
		}

		/// <summary>
		/// Tag 109, matching RESET_PASSWORD_ACTION 52, also named ResetPassword.
		/// </summary>
		private pResetPasswordAction _reset_password_action;
		[ProtoMember(109, Name = @"reset_password_action")]
		public pResetPasswordAction reset_password_action
		{
			get { return _reset_password_action; }
			set { _reset_password_action = value; }
		}

		/// <summary>
		/// Tag 110, matching RESPAWN_ACTION 53, also named Respawn and pMsgRespawnAction.
		/// </summary>
		private pRespawnAction _respawn_action;
		[ProtoMember(110, Name = @"respawn_action")]
		public pRespawnAction respawn_action
		{
			get { return _respawn_action; }
			set { _respawn_action = value; }
		}

		/// <summary>
		/// Tag 111, matching RESTORE_USER_SESSION_ACTION 54.
		/// </summary>
		private pRestoreUserSessionAction _restore_user_session_action;
		[ProtoMember(111, Name = @"restore_user_session_action")]
		public pRestoreUserSessionAction restore_user_session_action
		{
			get { return _restore_user_session_action; }
			set { _restore_user_session_action = value; }
		}

		/// <summary>
		/// Tag 112, matching RESTORE_USER_SESSION_FAILED_EVENT 140, also named
		/// RESTORE_SESSION_FAILED_EVENT.
		/// </summary>
		private pRestoreUserSessionFailedEvent _restore_user_session_failed_event;
		[ProtoMember(112, Name = @"restore_user_session_failed_event")]
		public pRestoreUserSessionFailedEvent restore_user_session_failed_event
		{
			get { return _restore_user_session_failed_event; }
			set { _restore_user_session_failed_event = value; }
		}

		/// <summary>
		/// Tag 113, matching RESTORE_USER_SESSION_SUCCEEDED_EVENT 141, also named
		/// RESTORE_SESSION_SUCCEEDED_EVENT.
		/// </summary>
		private pRestoreUserSessionSucceededEvent _restore_user_session_succeeded_event;
		[ProtoMember(113, Name = @"restore_user_session_succeeded_event")]
		public pRestoreUserSessionSucceededEvent restore_user_session_succeeded_event
		{
			get { return _restore_user_session_succeeded_event; }
			set { _restore_user_session_succeeded_event = value; }
		}

		/// <summary>
		/// Tag 114, matching REWARD_TASK_ACTION 56, also named RewardRequest. The Type value 55 has
		/// no name.
		/// </summary>
		private pRewardTaskAction _reward_task_action;
		[ProtoMember(114, Name = @"reward_task_action")]
		public pRewardTaskAction reward_task_action
		{
			get { return _reward_task_action; }
			set { _reward_task_action = value; }
		}

		/// <summary>
		/// Tag 115, matching REWARD_TASK_SUCCEEDED_EVENT 142, also named
		/// REWARD_ACTIVITY_SUCCEEDED_EVENT.
		/// </summary>
		private pRewardTaskSucceededEvent _reward_task_succeeded_event;
		[ProtoMember(115, Name = @"reward_task_succeeded_event")]
		public pRewardTaskSucceededEvent reward_task_succeeded_event
		{
			get { return _reward_task_succeeded_event; }
			set { _reward_task_succeeded_event = value; }
		}

		/// <summary>
		/// Tag 116, matching ROOM_LIST_EVENT 143.
		/// </summary>
		private pRoomListEvent _room_list_event;
		[ProtoMember(116, Name = @"room_list_event")]
		public pRoomListEvent room_list_event
		{
			get { return _room_list_event; }
			set { _room_list_event = value; }
		}

		/// <summary>
		/// Tag 117, matching ROOM_UPDATED_EVENT 144.
		/// </summary>
		private pRoomUpdatedEvent _room_updated_event;
		[ProtoMember(117, Name = @"room_updated_event")]
		public pRoomUpdatedEvent room_updated_event
		{
			get { return _room_updated_event; }
			set { _room_updated_event = value; }
		}

		/// <summary>
		/// Tag 118, matching SET_CHUNK_TITLE_ACTION 43.
		/// </summary>
		private pSetChunkTitleAction _set_chunk_title_action;
		[ProtoMember(118, Name = @"set_chunk_title_action")]
		public pSetChunkTitleAction set_chunk_title_action
		{
			get { return _set_chunk_title_action; }
			set { _set_chunk_title_action = value; }
		}

		/// <summary>
		/// Tag 119, matching SET_CHUNK_TITLE_FAILED_EVENT 147.
		/// </summary>
		private pSetChunkTitleFailedEvent _set_chunk_title_failed_event;
		[ProtoMember(119, Name = @"set_chunk_title_failed_event")]
		public pSetChunkTitleFailedEvent set_chunk_title_failed_event
		{
			get { return _set_chunk_title_failed_event; }
			set { _set_chunk_title_failed_event = value; }
		}

		/// <summary>
		/// Tag 120, matching SETUP_PROTOCOL_ACTION 57, also named pMsgSetupProtocolAction.
		/// </summary>
		private pSetupProtocolAction _setup_protocol_action;
		[ProtoMember(120, Name = @"setup_protocol_action")]
		public pSetupProtocolAction setup_protocol_action
		{
			get { return _setup_protocol_action; }
			set { _setup_protocol_action = value; }
		}

		/// <summary>
		/// Tag 121, matching SETUP_PROTOCOL_FAILED_EVENT 145.
		/// </summary>
		private pSetupProtocolFailedEvent _setup_protocol_failed_event;
		[ProtoMember(121, Name = @"setup_protocol_failed_event")]
		public pSetupProtocolFailedEvent setup_protocol_failed_event
		{
			get { return _setup_protocol_failed_event; }
			set { _setup_protocol_failed_event = value; }
		}

		/// <summary>
		/// Tag 122, matching SETUP_PROTOCOL_SUCCEEDED_EVENT 146.
		/// </summary>
		private pSetupProtocolSucceededEvent _setup_protocol_succeeded_event;
		[ProtoMember(122, Name = @"setup_protocol_succeeded_event")]
		public pSetupProtocolSucceededEvent setup_protocol_succeeded_event
		{
			get { return _setup_protocol_succeeded_event; }
			set { _setup_protocol_succeeded_event = value; }
		}

		/// <summary>
		/// Tag 123, matching SHOOT_ACTION 59, also named Shoot.
		/// </summary>
		private pShootAction _shoot_action;
		[ProtoMember(123, Name = @"shoot_action")]
		public pShootAction shoot_action
		{
			get { return _shoot_action; }
			set { _shoot_action = value; }
		}

		/// <summary>
		/// Tag 124, matching SHOP_DATA_EVENT 149.
		/// </summary>
		private pShopDataEvent _shop_data_event;
		[ProtoMember(124, Name = @"shop_data_event")]
		public pShopDataEvent shop_data_event
		{
			get { return _shop_data_event; }
			set { _shop_data_event = value; }
		}

		/// <summary>
		/// Tag 125, matching SPLASH_EVENT 150.
		/// </summary>
		private pSplashEvent _splash_event;
		[ProtoMember(125, Name = @"splash_event")]
		public pSplashEvent splash_event
		{
			get { return _splash_event; }
			set { _splash_event = value; }
		}

		/// <summary>
		/// Tag 126, matching SUBSCRIBE_CHUNKS_ACTION 60, also named pMsgSubscribeChunksAction.
		/// pMsgMassSubscribeChunksAction, 164, is a separate value.
		/// </summary>
		private pSubscribeChunksAction _subscribe_chunks_action;
		[ProtoMember(126, Name = @"subscribe_chunks_action")]
		public pSubscribeChunksAction subscribe_chunks_action
		{
			get { return _subscribe_chunks_action; }
			set { _subscribe_chunks_action = value; }
		}

		/// <summary>
		/// Tag 127, matching SUBSCRIBE_CHUNKS_FAILED_EVENT 151.
		/// </summary>
		private pSubscribeChunksFailedEvent _subscribe_chunks_failed_event;
		[ProtoMember(127, Name = @"subscribe_chunks_failed_event")]
		public pSubscribeChunksFailedEvent subscribe_chunks_failed_event
		{
			get { return _subscribe_chunks_failed_event; }
			set { _subscribe_chunks_failed_event = value; }
		}

		/// <summary>
		/// Tag 128, matching SUICIDE_ACTION 61, also named pMsgSuicideAction.
		/// </summary>
		private pSuicideAction _suicide_action;
		[ProtoMember(128, Name = @"suicide_action")]
		public pSuicideAction suicide_action
		{
			get { return _suicide_action; }
			set { _suicide_action = value; }
		}

		/// <summary>
		/// Tag 129, matching TELEPORT_ACTION 62, also named TeleportRequest and TELEPORT_USER.
		/// </summary>
		private pTeleportAction _teleport_action;
		[ProtoMember(129, Name = @"teleport_action")]
		public pTeleportAction teleport_action
		{
			get { return _teleport_action; }
			set { _teleport_action = value; }
		}

		/// <summary>
		/// Tag 130, matching TELEPORT_FAILED_EVENT 152.
		/// </summary>
		private pTeleportFailedEvent _teleport_failed_event;
		[ProtoMember(130, Name = @"teleport_failed_event")]
		public pTeleportFailedEvent teleport_failed_event
		{
			get { return _teleport_failed_event; }
			set { _teleport_failed_event = value; }
		}

		/// <summary>
		/// Tag 131, matching TELEPORT_SUCCEEDED_EVENT 153.
		/// </summary>
		private pTeleportSucceededEvent _teleport_succeeded_event;
		[ProtoMember(131, Name = @"teleport_succeeded_event")]
		public pTeleportSucceededEvent teleport_succeeded_event
		{
			get { return _teleport_succeeded_event; }
			set { _teleport_succeeded_event = value; }
		}

		/// <summary>
		/// Tag 132, matching UNSUBSCRIBE_CHUNKS_ACTION 63, also named pMsgUnsubscribeChunksAction.
		/// </summary>
		private pUnsubscribeChunksAction _unsubscribe_chunks_action;
		[ProtoMember(132, Name = @"unsubscribe_chunks_action")]
		public pUnsubscribeChunksAction unsubscribe_chunks_action
		{
			get { return _unsubscribe_chunks_action; }
			set { _unsubscribe_chunks_action = value; }
		}

		/// <summary>
		/// Tag 133, matching UNSUBSCRIBE_CHUNKS_FAILED_EVENT 154.
		/// </summary>
		private pUnsubscribeChunksFailedEvent _unsubscribe_chunks_failed_event;
		[ProtoMember(133, Name = @"unsubscribe_chunks_failed_event")]
		public pUnsubscribeChunksFailedEvent unsubscribe_chunks_failed_event
		{
			get { return _unsubscribe_chunks_failed_event; }
			set { _unsubscribe_chunks_failed_event = value; }
		}

		/// <summary>
		/// Tag 134, matching UPDATE_HOTBAR_ACTION 64.
		/// </summary>
		private pUpdateHotbarAction _update_hotbar_action;
		[ProtoMember(134, Name = @"update_hotbar_action")]
		public pUpdateHotbarAction update_hotbar_action
		{
			get { return _update_hotbar_action; }
			set { _update_hotbar_action = value; }
		}

		/// <summary>
		/// Tag 135, matching UPDATE_TICK_EVENT 155.
		/// </summary>
		private pUpdateTickEvent _update_tick_event;
		[ProtoMember(135, Name = @"update_tick_event")]
		public pUpdateTickEvent update_tick_event
		{
			get { return _update_tick_event; }
			set { _update_tick_event = value; }
		}

		/// <summary>
		/// Tag 136, matching UPDATE_USER_ACCOUNT_ACTION 65, also named UpdateUserAccount.
		/// </summary>
		private pUpdateUserAccountAction _update_user_account_action;
		[ProtoMember(136, Name = @"update_user_account_action")]
		public pUpdateUserAccountAction update_user_account_action
		{
			get { return _update_user_account_action; }
			set { _update_user_account_action = value; }
		}

		/// <summary>
		/// Tag 137, matching USE_BLOCK_ACTION 66, also named UseBlock and UseBlockRequest.
		/// </summary>
		private pUseBlockAction _use_block_action;
		[ProtoMember(137, Name = @"use_block_action")]
		public pUseBlockAction use_block_action
		{
			get { return _use_block_action; }
			set { _use_block_action = value; }
		}

		/// <summary>
		/// Tag 138, matching USE_BLOCK_FAILED_EVENT 157.
		/// </summary>
		private pUseBlockFailedEvent _use_block_failed_event;
		[ProtoMember(138, Name = @"use_block_failed_event")]
		public pUseBlockFailedEvent use_block_failed_event
		{
			get { return _use_block_failed_event; }
			set { _use_block_failed_event = value; }
		}

		/// <summary>
		/// Tag 139, matching USER_ACCOUNT_UPDATED_EVENT 156.
		/// </summary>
		private pUserAccountUpdatedEvent _user_account_updated_event;
		[ProtoMember(139, Name = @"user_account_updated_event")]
		public pUserAccountUpdatedEvent user_account_updated_event
		{
			get { return _user_account_updated_event; }
			set { _user_account_updated_event = value; }
		}

		/// <summary>
		/// Tag 140 is the highest member tag. It matches WEATHER_UPDATED_EVENT, 158.
		/// </summary>
		private pWeatherUpdatedEvent _weather_updated_event;
		[ProtoMember(140, Name = @"weather_updated_event")]
		public pWeatherUpdatedEvent weather_updated_event
		{
			get { return _weather_updated_event; }
			set { _weather_updated_event = value; }
		}

		/// <summary>
		/// Numbers message kinds from 1 to 171, with gaps. Mostly actions come up to 66 and events
		/// from 67 to 158, followed by pMsg-prefixed values. Written as a varint, a value below 128
		/// such as 23 takes one byte, and one of 128 or more such as 155 takes two.
		/// </summary>
		[ProtoContract(Name = @"Type")]
		public enum Type
		{
			[ProtoEnum(Name = @"ACTIVATE_PLAYER_ACTION")]
			ACTIVATE_PLAYER_ACTION = 1,
			[ProtoEnum(Name = @"CANCEL_FRIENDSHIP_ACTION")]
			CANCEL_FRIENDSHIP_ACTION = 2,
			[ProtoEnum(Name = @"CHAT_ACTION")]
			CHAT_ACTION = 3,
			[ProtoEnum(Name = @"CLEANUP_RENTED_CHUNKS_ACTION")]
			CLEANUP_RENTED_CHUNKS_ACTION = 4,
			[ProtoEnum(Name = @"CLOSE_BLOCK_ENTITY_ACTION")]
			CLOSE_BLOCK_ENTITY_ACTION = 5,
			[ProtoEnum(Name = @"CONSUME_HAND_ITEM_ACTION")]
			CONSUME_HAND_ITEM_ACTION = 6,
			[ProtoEnum(Name = @"CRAFT_ITEM_ACTION")]
			CRAFT_ITEM_ACTION = 7,
			[ProtoEnum(Name = @"CREATE_ROOM_ACTION")]
			CREATE_ROOM_ACTION = 8,
			[ProtoEnum(Name = @"DEACTIVATE_PLAYER_ACTION")]
			DEACTIVATE_PLAYER_ACTION = 9,
			[ProtoEnum(Name = @"DELETE_ROOM_ACTION")]
			DELETE_ROOM_ACTION = 10,
			[ProtoEnum(Name = @"DISCONNECT_ACTION")]
			DISCONNECT_ACTION = 11,
			[ProtoEnum(Name = @"DROP_ITEM_ACTION")]
			DROP_ITEM_ACTION = 12,
			[ProtoEnum(Name = @"EDIT_ROOM_ACTION")]
			EDIT_ROOM_ACTION = 13,
			[ProtoEnum(Name = @"ENTITY_COMMAND_ACTION")]
			ENTITY_COMMAND_ACTION = 14,
			[ProtoEnum(Name = @"FALL_DOWN_ACTION")]
			FALL_DOWN_ACTION = 15,
			[ProtoEnum(Name = @"FIND_USER_ACTION")]
			FIND_USER_ACTION = 16,
			[ProtoEnum(Name = @"FRIENDSHIP_REPLY_ACTION")]
			FRIENDSHIP_REPLY_ACTION = 17,
			[ProtoEnum(Name = @"FRIENDSHIP_REQUEST_ACTION")]
			FRIENDSHIP_REQUEST_ACTION = 18,
			[ProtoEnum(Name = @"FRIEND_CHAT_ACTION")]
			FRIEND_CHAT_ACTION = 19,
			[ProtoEnum(Name = @"GET_PORTAL_STATUS_ACTION")]
			GET_PORTAL_STATUS_ACTION = 20,
			[ProtoEnum(Name = @"GET_SHOP_DATA_ACTION")]
			GET_SHOP_DATA_ACTION = 21,
			[ProtoEnum(Name = @"GOOGLE_PLAY_INAPP_ACTION")]
			GOOGLE_PLAY_INAPP_ACTION = 22,
			[ProtoEnum(Name = @"HAND_ACTION")]
			HAND_ACTION = 23,
			[ProtoEnum(Name = @"HIT_ENTITY_ACTION")]
			HIT_ENTITY_ACTION = 24,
			[ProtoEnum(Name = @"JOIN_MAP_ACTION")]
			JOIN_MAP_ACTION = 25,
			[ProtoEnum(Name = @"LEAVE_MAP_ACTION")]
			LEAVE_MAP_ACTION = 26,
			[ProtoEnum(Name = @"LIKE_ROOM_ACTION")]
			LIKE_ROOM_ACTION = 27,
			[ProtoEnum(Name = @"LIST_PLAYERS_ACTION")]
			LIST_PLAYERS_ACTION = 28,
			[ProtoEnum(Name = @"LIST_ROOMS_ACTION")]
			LIST_ROOMS_ACTION = 29,
			[ProtoEnum(Name = @"CElementArmor")]
			CElementArmor = 30,
			[ProtoEnum(Name = @"LOGIN_ACTION")]
			LOGIN_ACTION = 31,
			[ProtoEnum(Name = @"LOGOUT_ACTION")]
			LOGOUT_ACTION = 32,
			[ProtoEnum(Name = @"MOVE_INVENTORY_ITEM_ACTION")]
			MOVE_INVENTORY_ITEM_ACTION = 33,
			[ProtoEnum(Name = @"MOVE_PRIVATE_CHEST_ITEM_ACTION")]
			MOVE_PRIVATE_CHEST_ITEM_ACTION = 34,
			[ProtoEnum(Name = @"OPEN_BLOCK_ENTITY_ACTION")]
			OPEN_BLOCK_ENTITY_ACTION = 35,
			[ProtoEnum(Name = @"PICK_ITEM_ACTION")]
			PICK_ITEM_ACTION = 36,
			[ProtoEnum(Name = @"PING_ACTION")]
			PING_ACTION = 37,
			[ProtoEnum(Name = @"PLAYER_MOVE_ACTION")]
			PLAYER_MOVE_ACTION = 38,
			/// <summary>
			/// The numbering jumps from 38 to 41 here, and 39 and 40 have no name.
			/// </summary>
			[ProtoEnum(Name = @"PURCHASE_ACTION")]
			PURCHASE_ACTION = 41,
			[ProtoEnum(Name = @"PUT_BLOCK_ACTION")]
			PUT_BLOCK_ACTION = 42,
			[ProtoEnum(Name = @"SET_CHUNK_TITLE_ACTION")]
			SET_CHUNK_TITLE_ACTION = 43,
			[ProtoEnum(Name = @"ApplyItemToBlock")]
			ApplyItemToBlock = 44,
			[ProtoEnum(Name = @"ApplyItemToEntity")]
			ApplyItemToEntity = 45,
			[ProtoEnum(Name = @"QUIT")]
			QUIT = 46,
			[ProtoEnum(Name = @"RECORD_TELEPORT_FINISH_ACTION")]
			RECORD_TELEPORT_FINISH_ACTION = 47,
			[ProtoEnum(Name = @"RECORD_TELEPORT_INIT_ACTION")]
			RECORD_TELEPORT_INIT_ACTION = 48,
			[ProtoEnum(Name = @"RECORD_TELEPORT_INIT_CONSTRUCTION_ACTION")]
			RECORD_TELEPORT_INIT_CONSTRUCTION_ACTION = 49,
			[ProtoEnum(Name = @"REGISTER_ACTION")]
			REGISTER_ACTION = 50,
			[ProtoEnum(Name = @"RENT_CHUNKS_ACTION")]
			RENT_CHUNKS_ACTION = 51,
			[ProtoEnum(Name = @"RESET_PASSWORD_ACTION")]
			RESET_PASSWORD_ACTION = 52,
			[ProtoEnum(Name = @"RESPAWN_ACTION")]
			RESPAWN_ACTION = 53,
			[ProtoEnum(Name = @"RESTORE_USER_SESSION_ACTION")]
			RESTORE_USER_SESSION_ACTION = 54,
			[ProtoEnum(Name = @"REWARD_TASK_ACTION")]
			REWARD_TASK_ACTION = 56,
			[ProtoEnum(Name = @"SETUP_PROTOCOL_ACTION")]
			SETUP_PROTOCOL_ACTION = 57,
			[ProtoEnum(Name = @"ChangePassword")]
			ChangePassword = 58,
			[ProtoEnum(Name = @"SHOOT_ACTION")]
			SHOOT_ACTION = 59,
			[ProtoEnum(Name = @"SUBSCRIBE_CHUNKS_ACTION")]
			SUBSCRIBE_CHUNKS_ACTION = 60,
			[ProtoEnum(Name = @"SUICIDE_ACTION")]
			SUICIDE_ACTION = 61,
			[ProtoEnum(Name = @"TELEPORT_ACTION")]
			TELEPORT_ACTION = 62,
			[ProtoEnum(Name = @"UNSUBSCRIBE_CHUNKS_ACTION")]
			UNSUBSCRIBE_CHUNKS_ACTION = 63,
			[ProtoEnum(Name = @"UPDATE_HOTBAR_ACTION")]
			UPDATE_HOTBAR_ACTION = 64,
			[ProtoEnum(Name = @"UPDATE_USER_ACCOUNT_ACTION")]
			UPDATE_USER_ACCOUNT_ACTION = 65,
			[ProtoEnum(Name = @"USE_BLOCK_ACTION")]
			USE_BLOCK_ACTION = 66,
			/// <summary>
			/// The event values start here at 67, directly after USE_BLOCK_ACTION's 66.
			/// </summary>
			[ProtoEnum(Name = @"ACTION_FAILED_EVENT")]
			ACTION_FAILED_EVENT = 67,
			[ProtoEnum(Name = @"ACTION_SUCCEEDED_EVENT")]
			ACTION_SUCCEEDED_EVENT = 68,
			[ProtoEnum(Name = @"BLOCK_ENTITY_CLOSED_EVENT")]
			BLOCK_ENTITY_CLOSED_EVENT = 69,
			[ProtoEnum(Name = @"BLOCK_ENTITY_OPENED_EVENT")]
			BLOCK_ENTITY_OPENED_EVENT = 70,
			[ProtoEnum(Name = @"BLOCK_ENTITY_UPDATED_EVENT")]
			BLOCK_ENTITY_UPDATED_EVENT = 71,
			[ProtoEnum(Name = @"BONUS_GRANTED_EVENT")]
			BONUS_GRANTED_EVENT = 72,
			[ProtoEnum(Name = @"BULK_BLOCK_UPDATES_EVENT")]
			BULK_BLOCK_UPDATES_EVENT = 73,
			[ProtoEnum(Name = @"CHAT_EVENT")]
			CHAT_EVENT = 74,
			[ProtoEnum(Name = @"CHAT_FAILED_EVENT")]
			CHAT_FAILED_EVENT = 75,
			[ProtoEnum(Name = @"CHUNK_DATA_EVENT")]
			CHUNK_DATA_EVENT = 76,
			[ProtoEnum(Name = @"CLEANUP_RENTED_CHUNKS_FAILED_EVENT")]
			CLEANUP_RENTED_CHUNKS_FAILED_EVENT = 77,
			[ProtoEnum(Name = @"CLEANUP_RENTED_CHUNKS_SUCCEEDED_EVENT")]
			CLEANUP_RENTED_CHUNKS_SUCCEEDED_EVENT = 78,
			[ProtoEnum(Name = @"CRAFTING_FAILED_EVENT")]
			CRAFTING_FAILED_EVENT = 79,
			[ProtoEnum(Name = @"CRAFTING_SUCCEEDED_EVENT")]
			CRAFTING_SUCCEEDED_EVENT = 80,
			/// <summary>
			/// The numbering jumps from 80 to 83, and 81, 82, 84 and 85 have no names.
			/// </summary>
			[ProtoEnum(Name = @"ENTITY_DAMAGED_EVENT")]
			ENTITY_DAMAGED_EVENT = 83,
			[ProtoEnum(Name = @"EXPLOSION_EVENT")]
			EXPLOSION_EVENT = 86,
			[ProtoEnum(Name = @"FIND_USER_SUCCEEDED_EVENT")]
			FIND_USER_SUCCEEDED_EVENT = 87,
			[ProtoEnum(Name = @"FRIENDSHIP_CANCELLED_EVENT")]
			FRIENDSHIP_CANCELLED_EVENT = 88,
			[ProtoEnum(Name = @"FRIENDSHIP_REPLY_EVENT")]
			FRIENDSHIP_REPLY_EVENT = 89,
			[ProtoEnum(Name = @"FRIENDSHIP_REQUEST_EVENT")]
			FRIENDSHIP_REQUEST_EVENT = 90,
			[ProtoEnum(Name = @"FRIEND_CHAT_EVENT")]
			FRIEND_CHAT_EVENT = 91,
			[ProtoEnum(Name = @"FRIEND_LIST_EVENT")]
			FRIEND_LIST_EVENT = 92,
			[ProtoEnum(Name = @"FRIEND_UPDATED_EVENT")]
			FRIEND_UPDATED_EVENT = 93,
			[ProtoEnum(Name = @"HAND_ACTION_FAILED_EVENT")]
			HAND_ACTION_FAILED_EVENT = 94,
			[ProtoEnum(Name = @"HAND_EVENT")]
			HAND_EVENT = 95,
			[ProtoEnum(Name = @"INAPPS_UPDATED_EVENT")]
			INAPPS_UPDATED_EVENT = 96,
			[ProtoEnum(Name = @"INAPP_FAILED_EVENT")]
			INAPP_FAILED_EVENT = 97,
			[ProtoEnum(Name = @"INAPP_SUCCEEDED_EVENT")]
			INAPP_SUCCEEDED_EVENT = 98,
			[ProtoEnum(Name = @"INVENTORY_UPDATED_EVENT")]
			INVENTORY_UPDATED_EVENT = 99,
			[ProtoEnum(Name = @"JOIN_MAP_FAILED_EVENT")]
			JOIN_MAP_FAILED_EVENT = 100,
			[ProtoEnum(Name = @"JOIN_MAP_SUCCEEDED_EVENT")]
			JOIN_MAP_SUCCEEDED_EVENT = 101,
			[ProtoEnum(Name = @"LEAVE_MAP_FAILED_EVENT")]
			LEAVE_MAP_FAILED_EVENT = 102,
			[ProtoEnum(Name = @"LOGIN_FAILED_EVENT")]
			LOGIN_FAILED_EVENT = 103,
			[ProtoEnum(Name = @"LOGIN_SUCCEEDED_EVENT")]
			LOGIN_SUCCEEDED_EVENT = 104,
			[ProtoEnum(Name = @"LOGOUT_SUCCEEDED_EVENT")]
			LOGOUT_SUCCEEDED_EVENT = 105,
			[ProtoEnum(Name = @"MAP_ENTITY_REMOVED_EVENT")]
			MAP_ENTITY_REMOVED_EVENT = 106,
			[ProtoEnum(Name = @"MAP_ENTITY_UPDATED_EVENT")]
			MAP_ENTITY_UPDATED_EVENT = 107,
			[ProtoEnum(Name = @"MAP_LEFT_EVENT")]
			MAP_LEFT_EVENT = 108,
			[ProtoEnum(Name = @"MAP_REJOINED_EVENT")]
			MAP_REJOINED_EVENT = 109,
			[ProtoEnum(Name = @"MOVE_INVENTORY_ITEM_FAILED_EVENT")]
			MOVE_INVENTORY_ITEM_FAILED_EVENT = 110,
			[ProtoEnum(Name = @"MY_PLAYER_UPDATED_EVENT")]
			MY_PLAYER_UPDATED_EVENT = 111,
			[ProtoEnum(Name = @"NICKNAME_CORRECTED_EVENT")]
			NICKNAME_CORRECTED_EVENT = 112,
			[ProtoEnum(Name = @"NOTIFICATION_MESSAGE_EVENT")]
			NOTIFICATION_MESSAGE_EVENT = 113,
			[ProtoEnum(Name = @"OLD_PURCHASE_FAILED_EVENT")]
			OLD_PURCHASE_FAILED_EVENT = 114,
			[ProtoEnum(Name = @"OLD_PURCHASE_SUCCEEDED_EVENT")]
			OLD_PURCHASE_SUCCEEDED_EVENT = 115,
			[ProtoEnum(Name = @"OPEN_BLOCK_ENTITY_FAILED_EVENT")]
			OPEN_BLOCK_ENTITY_FAILED_EVENT = 116,
			[ProtoEnum(Name = @"PICK_ITEM_FAILED_EVENT")]
			PICK_ITEM_FAILED_EVENT = 117,
			[ProtoEnum(Name = @"PING_EVENT")]
			PING_EVENT = 118,
			[ProtoEnum(Name = @"PLAYER_LIST_EVENT")]
			PLAYER_LIST_EVENT = 119,
			[ProtoEnum(Name = @"PLAYER_MOVE_EVENT")]
			PLAYER_MOVE_EVENT = 120,
			[ProtoEnum(Name = @"PLAYER_MOVE_FAILED_EVENT")]
			PLAYER_MOVE_FAILED_EVENT = 121,
			[ProtoEnum(Name = @"PLAYER_REMOVED_EVENT")]
			PLAYER_REMOVED_EVENT = 122,
			[ProtoEnum(Name = @"PLAYER_UPDATED_EVENT")]
			PLAYER_UPDATED_EVENT = 123,
			[ProtoEnum(Name = @"PORTAL_STATUS_EVENT")]
			PORTAL_STATUS_EVENT = 124,
			[ProtoEnum(Name = @"POSITION_CHANGED_EVENT")]
			POSITION_CHANGED_EVENT = 125,
			[ProtoEnum(Name = @"PRIVATE_CHEST_UPDATED_EVENT")]
			PRIVATE_CHEST_UPDATED_EVENT = 126,
			/// <summary>
			/// The numbering jumps from 126 to 130, leaving 127 to 129 unnamed.
			/// </summary>
			[ProtoEnum(Name = @"PUT_BLOCK_EVENT")]
			PUT_BLOCK_EVENT = 130,
			[ProtoEnum(Name = @"PUT_BLOCK_FAILED_EVENT")]
			PUT_BLOCK_FAILED_EVENT = 131,
			[ProtoEnum(Name = @"PlayerAppearanceRequest")]
			PlayerAppearanceRequest = 132,
			[ProtoEnum(Name = @"RECORD_INIT_TELEPORT_EVENT")]
			RECORD_INIT_TELEPORT_EVENT = 133,
			[ProtoEnum(Name = @"REGISTER_FAILED_EVENT")]
			REGISTER_FAILED_EVENT = 134,
			[ProtoEnum(Name = @"REGISTER_SUCCEEDED_EVENT")]
			REGISTER_SUCCEEDED_EVENT = 135,
			[ProtoEnum(Name = @"REMOTE_LOGOUT_EVENT")]
			REMOTE_LOGOUT_EVENT = 136,
			[ProtoEnum(Name = @"RENTED_CHUNKS_EVENT")]
			RENTED_CHUNKS_EVENT = 137,
			[ProtoEnum(Name = @"RENT_CHUNKS_FAILED_EVENT")]
			RENT_CHUNKS_FAILED_EVENT = 138,
			[ProtoEnum(Name = @"RENT_CHUNKS_SUCCEEDED_EVENT")]
			RENT_CHUNKS_SUCCEEDED_EVENT = 139,
			[ProtoEnum(Name = @"RESTORE_USER_SESSION_FAILED_EVENT")]
			RESTORE_USER_SESSION_FAILED_EVENT = 140,
			[ProtoEnum(Name = @"RESTORE_USER_SESSION_SUCCEEDED_EVENT")]
			RESTORE_USER_SESSION_SUCCEEDED_EVENT = 141,
			[ProtoEnum(Name = @"REWARD_TASK_SUCCEEDED_EVENT")]
			REWARD_TASK_SUCCEEDED_EVENT = 142,
			[ProtoEnum(Name = @"ROOM_LIST_EVENT")]
			ROOM_LIST_EVENT = 143,
			[ProtoEnum(Name = @"ROOM_UPDATED_EVENT")]
			ROOM_UPDATED_EVENT = 144,
			[ProtoEnum(Name = @"SETUP_PROTOCOL_FAILED_EVENT")]
			SETUP_PROTOCOL_FAILED_EVENT = 145,
			[ProtoEnum(Name = @"SETUP_PROTOCOL_SUCCEEDED_EVENT")]
			SETUP_PROTOCOL_SUCCEEDED_EVENT = 146,
			[ProtoEnum(Name = @"SET_CHUNK_TITLE_FAILED_EVENT")]
			SET_CHUNK_TITLE_FAILED_EVENT = 147,
			[ProtoEnum(Name = @"SET_CHUNK_TITLE_SUCCEEDED_EVENT")]
			SET_CHUNK_TITLE_SUCCEEDED_EVENT = 148,
			[ProtoEnum(Name = @"SHOP_DATA_EVENT")]
			SHOP_DATA_EVENT = 149,
			[ProtoEnum(Name = @"SPLASH_EVENT")]
			SPLASH_EVENT = 150,
			[ProtoEnum(Name = @"SUBSCRIBE_CHUNKS_FAILED_EVENT")]
			SUBSCRIBE_CHUNKS_FAILED_EVENT = 151,
			[ProtoEnum(Name = @"TELEPORT_FAILED_EVENT")]
			TELEPORT_FAILED_EVENT = 152,
			[ProtoEnum(Name = @"TELEPORT_SUCCEEDED_EVENT")]
			TELEPORT_SUCCEEDED_EVENT = 153,
			[ProtoEnum(Name = @"UNSUBSCRIBE_CHUNKS_FAILED_EVENT")]
			UNSUBSCRIBE_CHUNKS_FAILED_EVENT = 154,
			[ProtoEnum(Name = @"UPDATE_TICK_EVENT")]
			UPDATE_TICK_EVENT = 155,
			[ProtoEnum(Name = @"USER_ACCOUNT_UPDATED_EVENT")]
			USER_ACCOUNT_UPDATED_EVENT = 156,
			[ProtoEnum(Name = @"USE_BLOCK_FAILED_EVENT")]
			USE_BLOCK_FAILED_EVENT = 157,
			[ProtoEnum(Name = @"WEATHER_UPDATED_EVENT")]
			WEATHER_UPDATED_EVENT = 158,
			/// <summary>
			/// The thirteen values from 159 to 171 are their own numbers, not aliases. For example,
			/// pMsgPlayerMoveFailedEvent is 166, apart from PLAYER_MOVE_FAILED_EVENT's 121.
			/// </summary>
			[ProtoEnum(Name = @"pMsgBlockDamageAction")]
			pMsgBlockDamageAction = 159,
			[ProtoEnum(Name = @"pMsgDropGeneratedItemAction")]
			pMsgDropGeneratedItemAction = 160,
			[ProtoEnum(Name = @"pMsgEnterSubAreaEvent")]
			pMsgEnterSubAreaEvent = 161,
			[ProtoEnum(Name = @"pMsgExchangeOrderAction")]
			pMsgExchangeOrderAction = 162,
			[ProtoEnum(Name = @"pMsgInteractAction")]
			pMsgInteractAction = 163,
			[ProtoEnum(Name = @"pMsgMassSubscribeChunksAction")]
			pMsgMassSubscribeChunksAction = 164,
			[ProtoEnum(Name = @"pMsgModalSubmitAction")]
			pMsgModalSubmitAction = 165,
			[ProtoEnum(Name = @"pMsgPlayerMoveFailedEvent")]
			pMsgPlayerMoveFailedEvent = 166,
			[ProtoEnum(Name = @"pMsgResizeAreaAction")]
			pMsgResizeAreaAction = 167,
			[ProtoEnum(Name = @"pMsgSelectInventoryItemAction")]
			pMsgSelectInventoryItemAction = 168,
			[ProtoEnum(Name = @"pMsgSupplyCommonAction")]
			pMsgSupplyCommonAction = 169,
			[ProtoEnum(Name = @"pMsgSwapInventoryItemAction")]
			pMsgSwapInventoryItemAction = 170,
			[ProtoEnum(Name = @"pMsgTimeAction")]
			pMsgTimeAction = 171,
			/// <summary>
			/// From here on, members have no ProtoEnum attribute and reuse values above, so each is
			/// a second name for an existing number: CANCEL_FRIENDSHIP is 2. Because values repeat,
			/// one switch cannot list both CANCEL_FRIENDSHIP and CANCEL_FRIENDSHIP_ACTION as cases.
			/// ToString on 2 may also return either name, since .NET does not say which duplicate
			/// it picks.
			/// </summary>
			CANCEL_FRIENDSHIP = CANCEL_FRIENDSHIP_ACTION,
			pMsgChatAction = CHAT_ACTION,
			CleanupRentedChunksRequest = CLEANUP_RENTED_CHUNKS_ACTION,
			CloseBlockEntity = CLOSE_BLOCK_ENTITY_ACTION,
			pMsgCloseBlockEntityAction = CLOSE_BLOCK_ENTITY_ACTION,
			ConsumeHandItem = CONSUME_HAND_ITEM_ACTION,
			/// <summary>
			/// CraftItem, CraftingRequest and pMsgCraftItemAction are all 7, so comparing against
			/// any one of them matches the others.
			/// </summary>
			CraftItem = CRAFT_ITEM_ACTION,
			CraftingRequest = CRAFT_ITEM_ACTION,
			pMsgCraftItemAction = CRAFT_ITEM_ACTION,
			CreateRoomRequest = CREATE_ROOM_ACTION,
			CREATE_ROOM = CREATE_ROOM_ACTION,
			DELETE_ROOM = DELETE_ROOM_ACTION,
			DropItem = DROP_ITEM_ACTION,
			pMsgDropItemAction = DROP_ITEM_ACTION,
			EDIT_ROOM = EDIT_ROOM_ACTION,
			EntityCommand = ENTITY_COMMAND_ACTION,
			FallDown = FALL_DOWN_ACTION,
			pMsgFallDownAction = FALL_DOWN_ACTION,
			FIND_FRIEND = FIND_USER_ACTION,
			REPLY_FRIENDSHIP = FRIENDSHIP_REPLY_ACTION,
			ASK_FRIENDSHIP = FRIENDSHIP_REQUEST_ACTION,
			/// <summary>
			/// CHAT is 19, FRIEND_CHAT_ACTION, not CHAT_ACTION's 3, so code that tests for CHAT
			/// sees friend chat only.
			/// </summary>
			CHAT = FRIEND_CHAT_ACTION,
			ProductPurchaseRequest = GOOGLE_PLAY_INAPP_ACTION,
			PunchBlock = HAND_ACTION,
			HandRequest = HAND_ACTION,
			pMsgHandAction = HAND_ACTION,
			HitEntity = HIT_ENTITY_ACTION,
			JoinMapRequest = JOIN_MAP_ACTION,
			JoinRoomRequest = JOIN_MAP_ACTION,
			pMsgJoinMapAction = JOIN_MAP_ACTION,
			pMsgLeaveMapAction = LEAVE_MAP_ACTION,
			pMsgLoginAction = LOGIN_ACTION,
			/// <summary>
			/// Inventory is 33, the move-inventory-item action, and is unrelated to any inventory
			/// event value.
			/// </summary>
			Inventory = MOVE_INVENTORY_ITEM_ACTION,
			MoveInventoryItemRequest = MOVE_INVENTORY_ITEM_ACTION,
			pMsgMoveInventoryItemAction = MOVE_INVENTORY_ITEM_ACTION,
			OpenBlockEntity = OPEN_BLOCK_ENTITY_ACTION,
			OpenBlockEntityRequest = OPEN_BLOCK_ENTITY_ACTION,
			pMsgOpenBlockEntityAction = OPEN_BLOCK_ENTITY_ACTION,
			PickItem = PICK_ITEM_ACTION,
			PickItemRequest = PICK_ITEM_ACTION,
			pMsgPickItemAction = PICK_ITEM_ACTION,
			pMsgPingAction = PING_ACTION,
			PlayerMoveRequest = PLAYER_MOVE_ACTION,
			pMsgPlayerMoveAction = PLAYER_MOVE_ACTION,
			PutBlock = PUT_BLOCK_ACTION,
			PutBlockRequest = PUT_BLOCK_ACTION,
			pMsgPutBlockAction = PUT_BLOCK_ACTION,
			ResetPassword = RESET_PASSWORD_ACTION,
			Respawn = RESPAWN_ACTION,
			pMsgRespawnAction = RESPAWN_ACTION,
			RewardRequest = REWARD_TASK_ACTION,
			pMsgSetupProtocolAction = SETUP_PROTOCOL_ACTION,
			Shoot = SHOOT_ACTION,
			pMsgSubscribeChunksAction = SUBSCRIBE_CHUNKS_ACTION,
			pMsgSuicideAction = SUICIDE_ACTION,
			TeleportRequest = TELEPORT_ACTION,
			TELEPORT_USER = TELEPORT_ACTION,
			pMsgUnsubscribeChunksAction = UNSUBSCRIBE_CHUNKS_ACTION,
			UpdateUserAccount = UPDATE_USER_ACCOUNT_ACTION,
			UseBlock = USE_BLOCK_ACTION,
			UseBlockRequest = USE_BLOCK_ACTION,
			FRIENDSHIP_UPDATED_EVENT = FRIEND_UPDATED_EVENT,
			MoveInventoryItemFailedEvent = MOVE_INVENTORY_ITEM_FAILED_EVENT,
			NOTIFICATION_MESSAGE = NOTIFICATION_MESSAGE_EVENT,
			OpenBlockEntityFailedEvent = OPEN_BLOCK_ENTITY_FAILED_EVENT,
			PickItemFailedEvent = PICK_ITEM_FAILED_EVENT,
			RESTORE_SESSION_FAILED_EVENT = RESTORE_USER_SESSION_FAILED_EVENT,
			RESTORE_SESSION_SUCCEEDED_EVENT = RESTORE_USER_SESSION_SUCCEEDED_EVENT,
			REWARD_ACTIVITY_SUCCEEDED_EVENT = REWARD_TASK_SUCCEEDED_EVENT,
			/// <summary>
			/// ENEMY_MOVE_EVENT and ENEMY_REMOVED_EVENT equal 120 and 122, the player move and
			/// removed events.
			/// </summary>
			ENEMY_MOVE_EVENT = PLAYER_MOVE_EVENT,
			ENEMY_REMOVED_EVENT = PLAYER_REMOVED_EVENT,
			/// <summary>
			/// PURCHASE_SUCCEEDED_EVENT is 98 and PURCHASE_FAILED_EVENT is 97, the in-app values,
			/// both unrelated to PURCHASE_ACTION's 41.
			/// </summary>
			PURCHASE_SUCCEEDED_EVENT = INAPP_SUCCEEDED_EVENT,
			PURCHASE_FAILED_EVENT = INAPP_FAILED_EVENT,
			PRODUCTS_UPDATED_EVENT = INAPPS_UPDATED_EVENT,
			/// <summary>
			/// EXCHANGE_SUCCEEDED_EVENT and EXCHANGE_FAILED_EVENT equal 115 and 114, the old
			/// purchase events.
			/// </summary>
			EXCHANGE_SUCCEEDED_EVENT = OLD_PURCHASE_SUCCEEDED_EVENT,
			EXCHANGE_FAILED_EVENT = OLD_PURCHASE_FAILED_EVENT
		}

		/// <summary>
		/// Holds wire tags outside 1 to 140, so a message read here and written again still carries
		/// them. It is created only when createIfMissing is true.
		/// </summary>
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
