/*
 * Turns a decoded pMessage into the event object for its type. Create reads only message.type to
 * choose the class and hands the whole message to that class's constructor, so each event class
 * pulls its own payload field out of the message. ProtoEventParser calls Create after reading one
 * length-prefixed message from the stream; a type with no case here throws, and the parser's
 * general catch logs that and returns null instead of an event.
 */
using System;
using Planet.Model.Network.Protobuf.Event;
using Planet.Model.Network.Protobuf.Event.Friendship;
using protocol;
using Planet.Network.Protobuf.Event;

namespace Planet.Model.Network.Protobuf
{
    /// <summary>
    /// Holds no state, so one instance can serve any number of parsers and calls on it do not
    /// depend on each other.
    /// </summary>
    public class ProtoEventFactory : IProtoEventFactory
    {
        /// <summary>
        /// Each call builds a fresh object, so two messages of the same type never share an event
        /// instance; the message is passed on unchanged to the chosen constructor.
        /// </summary>
        public ProtoEvent Create(pMessage message)
        {
            // Assigned in every case below, and the default throws, so the return after the switch
            // only runs with a constructed event.
            ProtoEvent protoEvent;
            switch (message.type)
            {
                // Each case is a one-to-one mapping from a type to a class; a new pMessage.Type
                // needs a case here or it reaches the default and fails.
                case pMessage.Type.ENEMY_MOVE_EVENT:
                    protoEvent = new EnemyMoveEvent(message);
                    break;
                case pMessage.Type.PUT_BLOCK_EVENT:
                    protoEvent = new PutBlockEvent(message);
                    break;
                case pMessage.Type.CHUNK_DATA_EVENT:
                    protoEvent = new ChunkDataEvent(message);
                    break;
                // Setup, login and join results each come as a separate succeeded and failed type,
                // so each outcome has its own case and its own class.
                case pMessage.Type.SETUP_PROTOCOL_SUCCEEDED_EVENT:
                    protoEvent = new SetupProtocolSucceeded(message);
                    break;
                case pMessage.Type.SETUP_PROTOCOL_FAILED_EVENT:
                    protoEvent = new SetupProtocolFailed(message);
                    break;
                case pMessage.Type.LOGIN_SUCCEEDED_EVENT:
                    protoEvent = new LoginSucceeded(message);
                    break;
                case pMessage.Type.LOGIN_FAILED_EVENT:
                    protoEvent = new LoginFailed(message);
                    break;
                case pMessage.Type.JOIN_MAP_SUCCEEDED_EVENT:
                    protoEvent = new JoinMapSucceeded(message);
                    break;
                case pMessage.Type.JOIN_MAP_FAILED_EVENT:
                    protoEvent = new JoinMapFailed(message);
                    break;
                // ACTION_FAILED_EVENT and ACTION_SUCCEEDED_EVENT, further down, are not next to
                // each other; a duplicate case label does not compile, so mapping a type twice
                // shows up at build time.
                case pMessage.Type.ACTION_FAILED_EVENT:
                    protoEvent = new ActionFailedEvent(message);
                    break;
                case pMessage.Type.HAND_EVENT:
                    protoEvent = new HandEvent(message);
                    break;
                case pMessage.Type.PLAYER_UPDATED_EVENT:
                    protoEvent = new PlayerUpdatedEvent(message);
                    break;
                case pMessage.Type.ENEMY_REMOVED_EVENT:
                    protoEvent = new EnemyRemovedEvent(message);
                    break;
                // PING_EVENT gets its own event class like any other type; nothing in this factory
                // treats it differently.
                case pMessage.Type.PING_EVENT:
                    protoEvent = new PingEvent(message);
                    break;
                case pMessage.Type.REGISTER_SUCCEEDED_EVENT:
                    protoEvent = new RegisterSucceeded(message);
                    break;
                case pMessage.Type.REGISTER_FAILED_EVENT:
                    protoEvent = new RegisterFailed(message);
                    break;
                // The chat types map to classes with a Proto prefix, ProtoChatEvent and
                // ProtoChatFailedEvent, unlike most classes here.
                case pMessage.Type.CHAT_EVENT:
                    protoEvent = new ProtoChatEvent(message);
                    break;
                case pMessage.Type.CHAT_FAILED_EVENT:
                    protoEvent = new ProtoChatFailedEvent(message);
                    break;
                // Subscribe, hand action, put block and player move failures are each their own
                // type and class rather than one shared failure event; the unsubscribe failure
                // sits further down.
                case pMessage.Type.SUBSCRIBE_CHUNKS_FAILED_EVENT:
                    protoEvent = new SubscribeChunksFailedEvent(message);
                    break;
                case pMessage.Type.HAND_ACTION_FAILED_EVENT:
                    protoEvent = new HandActionFailedEvent(message);
                    break;
                case pMessage.Type.POSITION_CHANGED_EVENT:
                    protoEvent = new PositionChangedEvent(message);
                    break;
                case pMessage.Type.PUT_BLOCK_FAILED_EVENT:
                    protoEvent = new PutBlockFailedEvent(message);
                    break;
                case pMessage.Type.PLAYER_MOVE_FAILED_EVENT:
                    protoEvent = new PlayerMoveFailedEvent(message);
                    break;
                // Logout, remote logout and session restore results follow; session restore has
                // both outcome cases, while logout has only LOGOUT_SUCCEEDED_EVENT here.
                case pMessage.Type.LOGOUT_SUCCEEDED_EVENT:
                    protoEvent = new LogoutSucceeded(message);
                    break;
                case pMessage.Type.REMOTE_LOGOUT_EVENT:
                    protoEvent = new RemoteLogoutEvent(message);
                    break;
                case pMessage.Type.RESTORE_SESSION_SUCCEEDED_EVENT:
                    protoEvent = new RestoreSessionSucceededEvent(message);
                    break;
                case pMessage.Type.RESTORE_SESSION_FAILED_EVENT:
                    protoEvent = new RestoreSessionFailedEvent(message);
                    break;
                // Builds UserAccountUpdatedEvent, which keeps the user_account_updated_event
                // payload and later hands its user_account to ProcessUserAccountUpdatedEvent.
                case pMessage.Type.USER_ACCOUNT_UPDATED_EVENT:
                    protoEvent = new UserAccountUpdatedEvent(message);
                    break;
                case pMessage.Type.MAP_LEFT_EVENT:
                    protoEvent = new MapLeftEvent(message);
                    break;
                case pMessage.Type.RENT_CHUNKS_SUCCEEDED_EVENT:
                    protoEvent = new RentChunksSucceededEvent(message);
                    break;
                case pMessage.Type.RENT_CHUNKS_FAILED_EVENT:
                    protoEvent = new RentChunksFailedEvent(message);
                    break;
                // NOTIFICATION_MESSAGE is the only type handled here whose name lacks the _EVENT
                // suffix; it still maps to an event class, NotificationMessageEvent.
                case pMessage.Type.NOTIFICATION_MESSAGE:
                    protoEvent = new NotificationMessageEvent(message);
                    break;
                case pMessage.Type.PURCHASE_SUCCEEDED_EVENT:
                    protoEvent = new PurchaseSucceededEvent(message);
                    break;
                case pMessage.Type.PURCHASE_FAILED_EVENT:
                    protoEvent = new PurchaseFailedEvent(message);
                    break;
                case pMessage.Type.USE_BLOCK_FAILED_EVENT:
                    protoEvent = new UseBlockFailedEvent(message);
                    break;
                case pMessage.Type.TELEPORT_SUCCEEDED_EVENT:
                    protoEvent = new TeleportSucceededEvent(message);
                    break;
                case pMessage.Type.TELEPORT_FAILED_EVENT:
                    protoEvent = new TeleportFailedEvent(message);
                    break;
                case pMessage.Type.UPDATE_TICK_EVENT:
                    protoEvent = new UpdateTickEvent(message);
                    break;
                case pMessage.Type.PRODUCTS_UPDATED_EVENT:
                    protoEvent = new ProductsUpdatedEvent(message);
                    break;
                // Rented chunk cases are spread out: the rent results come earlier, the cleanup
                // results here, and RENTED_CHUNKS_EVENT near the end of the switch.
                case pMessage.Type.CLEANUP_RENTED_CHUNKS_SUCCEEDED_EVENT:
                    protoEvent = new CleanupRentedChunksSucceededEvent(message);
                    break;
                case pMessage.Type.CLEANUP_RENTED_CHUNKS_FAILED_EVENT:
                    protoEvent = new CleanupRentedChunksFailedEvent(message);
                    break;
                case pMessage.Type.UNSUBSCRIBE_CHUNKS_FAILED_EVENT:
                    protoEvent = new UnsubscribeChunksFailedEvent(message);
                    break;
                case pMessage.Type.MAP_REJOINED_EVENT:
                    protoEvent = new MapRejoinedEvent(message);
                    break;
                // Block entity opened, closed and updated, and the open failure, each have their
                // own case; the updated case sits further down after ENTITY_DAMAGED_EVENT.
                case pMessage.Type.BLOCK_ENTITY_OPENED_EVENT:
                    protoEvent = new BlockEntityOpenedEvent(message);
                    break;
                case pMessage.Type.INVENTORY_UPDATED_EVENT:
                    protoEvent = new InventoryUpdatedEvent(message);
                    break;
                case pMessage.Type.OPEN_BLOCK_ENTITY_FAILED_EVENT:
                    protoEvent = new OpenBlockEntityFailedEvent(message);
                    break;
                case pMessage.Type.BLOCK_ENTITY_CLOSED_EVENT:
                    protoEvent = new BlockEntityClosedEvent(message);
                    break;
                case pMessage.Type.MAP_ENTITY_REMOVED_EVENT:
                    protoEvent = new MapEntityRemovedEvent(message);
                    break;
                case pMessage.Type.MAP_ENTITY_UPDATED_EVENT:
                    protoEvent = new MapEntityUpdatedEvent(message);
                    break;
                // MY_PLAYER_UPDATED_EVENT is mapped separately from PLAYER_UPDATED_EVENT above,
                // each to its own class.
                case pMessage.Type.MY_PLAYER_UPDATED_EVENT:
                    protoEvent = new MyPlayerUpdatedEvent(message);
                    break;
                case pMessage.Type.ENTITY_DAMAGED_EVENT:
                    protoEvent = new EntityDamagedEvent(message);
                    break;
                case pMessage.Type.BLOCK_ENTITY_UPDATED_EVENT:
                    protoEvent = new BlockEntityUpdatedEvent(message);
                    break;
                case pMessage.Type.PICK_ITEM_FAILED_EVENT:
                    protoEvent = new PickItemFailedEvent(message);
                    break;
                case pMessage.Type.PORTAL_STATUS_EVENT:
                    protoEvent = new PortalStatusEvent(message);
                    break;
                case pMessage.Type.CRAFTING_SUCCEEDED_EVENT:
                    protoEvent = new CraftingSucceededEvent(message);
                    break;
                case pMessage.Type.EXCHANGE_SUCCEEDED_EVENT:
                    protoEvent = new ExchangeSucceededEvent(message);
                    break;
                case pMessage.Type.EXCHANGE_FAILED_EVENT:
                    protoEvent = new ExchangeFailedEvent(message);
                    break;
                case pMessage.Type.CRAFTING_FAILED_EVENT:
                    protoEvent = new CraftingFailedEvent(message);
                    break;
                case pMessage.Type.SET_CHUNK_TITLE_SUCCEEDED_EVENT:
                    protoEvent = new SetChunkTitleSucceededEvent(message);
                    break;
                case pMessage.Type.SET_CHUNK_TITLE_FAILED_EVENT:
                    protoEvent = new SetChunkTitleFailedEvent(message);
                    break;
                case pMessage.Type.BONUS_GRANTED_EVENT:
                    protoEvent = new BonusGrantedEvent(message);
                    break;
                // LEAVE_MAP_FAILED_EVENT maps to LeaveMapFailed, named like the login and join
                // classes rather than with the Event suffix its neighbours use.
                case pMessage.Type.LEAVE_MAP_FAILED_EVENT:
                    protoEvent = new LeaveMapFailed(message);
                    break;
                case pMessage.Type.MOVE_INVENTORY_ITEM_FAILED_EVENT:
                    protoEvent = new MoveInventoryItemFailedEvent(message);
                    break;
                case pMessage.Type.REWARD_ACTIVITY_SUCCEEDED_EVENT:
                    protoEvent = new RewardActivitySucceededEvent(message);
                    break;
                case pMessage.Type.EXPLOSION_EVENT:
                    protoEvent = new ExplosionEvent(message);
                    break;
                case pMessage.Type.NICKNAME_CORRECTED_EVENT:
                    protoEvent = new NicknameCorrectedEvent(message);
                    break;
                // Builds WeatherUpdatedEvent, which forwards the state of its
                // weather_updated_event payload to ProcessWeatherUpdatedEvent.
                case pMessage.Type.WEATHER_UPDATED_EVENT:
                    protoEvent = new WeatherUpdatedEvent(message);
                    break;
                case pMessage.Type.PRIVATE_CHEST_UPDATED_EVENT:
                    protoEvent = new PrivateChestUpdatedEvent(message);
                    break;
                case pMessage.Type.SPLASH_EVENT:
                    protoEvent = new SplashEvent(message);
                    break;
                // The friend cases follow; FRIENDSHIP_UPDATED_EVENT maps to FriendUpdatedEvent,
                // not to a class with a Friendship prefix like its neighbours.
                case pMessage.Type.FIND_USER_SUCCEEDED_EVENT:
                    protoEvent = new FindUserSucceededEvent(message);
                    break;
                case pMessage.Type.FRIEND_CHAT_EVENT:
                    protoEvent = new FriendChatEvent(message);
                    break;
                case pMessage.Type.FRIEND_LIST_EVENT:
                    protoEvent = new FriendListEvent(message);
                    break;
                case pMessage.Type.FRIENDSHIP_CANCELLED_EVENT:
                    protoEvent = new FriendshipCancelledEvent(message);
                    break;
                case pMessage.Type.FRIENDSHIP_REQUEST_EVENT:
                    protoEvent = new FriendshipRequestEvent(message);
                    break;
                case pMessage.Type.FRIENDSHIP_UPDATED_EVENT:
                    protoEvent = new FriendUpdatedEvent(message);
                    break;
                case pMessage.Type.FRIENDSHIP_REPLY_EVENT:
                    protoEvent = new FriendshipReplyEvent(message);
                    break;
                case pMessage.Type.BULK_BLOCK_UPDATES_EVENT:
                    protoEvent = new BulkBlockUpdatesEvent(message);
                    break;
                case pMessage.Type.ACTION_SUCCEEDED_EVENT:
                    protoEvent = new ActionSucceededEvent(message);
                    break;
                case pMessage.Type.RENTED_CHUNKS_EVENT:
                    protoEvent = new RentedChunksEvent(message);
                    break;
                case pMessage.Type.PLAYER_LIST_EVENT:
                    protoEvent = new PlayerListEvent(message);
                    break;
                case pMessage.Type.ROOM_UPDATED_EVENT:
                    protoEvent = new RoomUpdatedEvent(message);
                    break;
                case pMessage.Type.ROOM_LIST_EVENT:
                    protoEvent = new RoomListEvent(message);
                    break;
                case pMessage.Type.SHOP_DATA_EVENT:
                    protoEvent = new ShopDataEvent(message);
                    break;
                // Any type without a case lands here, including a newly added pMessage.Type. The
                // exception escapes Create; when called from ProtoEventParser.Parse it falls into
                // the general catch there, which logs it and returns null instead of an event.
                default:
                    // The type is formatted into the text, so an unmapped value shows its enum
                    // name, or its number if the value has no name.
                    const string msg = "Event: {0} not supported";
                    throw new ArgumentOutOfRangeException(string.Format(msg, message.type));
            }

            return protoEvent;
        }
    }
}
