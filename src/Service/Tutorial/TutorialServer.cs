/*
 * Stands in for the game server during the tutorial. Each action the client sends through the
 * local process-action service is dispatched by type to a handler, which builds protocol events
 * and passes them to ProcessEventService. Map content comes from chunk files bundled as Unity
 * resources; they are loaded once on the main thread and sent as chunk data events whenever the
 * player joins or respawns, with the look radius held at 3. Handlers share some state:
 * OnOpenBlockEntity sets ActiveTileEntity for later item moves and OnCloseBlockEntity clears it,
 * hand actions set the slot that block placement draws from, accepted moves update the rollback
 * position, and a static counter numbers item entities. Release detaches the handler and drops the
 * chunk buffers.
 */
using System;
using System.Collections.Generic;
using Planet.Controller;
using Planet.Controller.Entity;
using Planet.Controller.Inventory;
using Planet.Controller.Map;
using Planet.Controller.Shared.Spinner;
using Planet.Enums;
using Planet.Enums.Thread;
using Planet.Model.Craft;
using Planet.Model.Entity;
using Planet.Model.Entity.TileEntity;
using Planet.Model.Inventory;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Map.Item;
using Planet.Model.Network.Protobuf.Elements;
using Planet.Model.Options;
using Planet.Service.EntityPool;
using Planet.Service.Network;
using Planet.Service.Options;
using Planet.Service.Tools;
using Planet.Tools;
using Planet.Tools.Map;
using protocol;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Service.Tutorial {
    /// <summary>
    /// Implements ITutorialServer by reacting to client actions. Most handlers are protected
    /// virtual, so a subclass can replace single responses while keeping the dispatch in
    /// ProcessActionServiceOnSent. Inventory results are worked out from InventorySurvival and the
    /// player's InventoryController when each action is handled, then reported as slot updates.
    /// </summary>
    public class TutorialServer : ITutorialServer, IReleasable {

        protected readonly IAccount Account;
        private readonly IToolsService _toolsService;
        protected readonly ICraftRecipesService CraftRecipesService;
        protected readonly IDelayedStartLauncher DelayedStartLauncher;
        protected readonly IFurnaceRecipesService FurnaceRecipesService;
        protected readonly IInventorySurvival InventorySurvival;
        protected readonly IItemStackFactory ItemStackFactory;
        protected readonly IMap Map;
        protected readonly IOptionsService OptionsService;
        protected readonly IPlayerController PlayerController;
        protected readonly IProcessEventService ProcessEventService;
        protected readonly ISpinnerController SpinnerController;
        protected readonly IThreadController ThreadController;
        protected readonly ITileEntityFactory TileEntityFactory;
        /// <summary>
        /// Look radius saved by OnJoinMap before it forces radius 3; RestoreLookRadius writes it
        /// back. It stays 0 until a join has been handled.
        /// </summary>
        protected int InitialLoadRadius;
        /// <summary>
        /// Source of client actions. The constructor subscribes to its Sent event, and Release
        /// unsubscribes and then nulls it.
        /// </summary>
        protected ILocalProcessActionService LocalProcessActionService;
        /// <summary>
        /// Container the player has open. OnOpenBlockEntity sets it, OnCloseBlockEntity clears it,
        /// and OnMoveInventoryItem reads it to choose the chest or furnace branch or to ignore the
        /// move.
        /// </summary>
        protected ITileEntity ActiveTileEntity;
        /// <summary>
        /// Slot chosen by the last hand action; OnPutBlock takes one unit from this slot when a
        /// non-air block is placed.
        /// </summary>
        protected int CurrentInventorySlot;
        /// <summary>
        /// Packed chunk data sent for any position in the look square that has no entry in
        /// ChunksData.
        /// </summary>
        protected byte[] DefaultChunk;
        /// <summary>
        /// Held as the survival pool so that OnPickItem can look up dropped items by entity id.
        /// </summary>
        protected ISurvivalEntityPoolService EntityPoolService;
        protected IMapController MapController;
        /// <summary>
        /// Стоп-кадр позиции игрока: последняя успешно обработанная позиция, на тот случай,
        /// если прийдёт позиция с места спавна или другая неверная по коду реакция.
        /// </summary>
        protected pMapPosition PrevPos;
        /// <summary>
        /// Id сущности для спавна предмета при наличии выбрасывания предметов.
        /// </summary>
        protected static long MapEntityId;

        /// <summary>
        /// Packed chunk data keyed by chunk position and filled once by LoadChunkData. LoadChunks
        /// sends the positions found here as spawn chunks.
        /// </summary>
        protected Dictionary<Vector2i, byte[]> ChunksData = new Dictionary<Vector2i, byte[]>();

        public TutorialServer(IProcessActionService tutorialProcessActionService,
            IProcessEventService processEventService,
            IOptionsService optionsService,
            IMap map,
            IEntityPoolService entityPoolService,
            IInventorySurvival inventorySurvival,
            IPlayerController playerController,
            IItemStackFactory itemStackFactory,
            ICraftRecipesService craftRecipesService,
            ITileEntityFactory tileEntityFactory,
            IThreadController threadController,
            IDelayedStartLauncher delayedStartLauncher,
            IFurnaceRecipesService furnaceRecipesService,
            ISpinnerController spinnerController,
            IMapController mapController,
            IAccount account,
            IToolsService toolsService) {

            ProcessEventService = processEventService;
            OptionsService = optionsService;
            Map = map;
            InventorySurvival = inventorySurvival;
            PlayerController = playerController;
            ItemStackFactory = itemStackFactory;
            CraftRecipesService = craftRecipesService;
            TileEntityFactory = tileEntityFactory;
            ThreadController = threadController;
            DelayedStartLauncher = delayedStartLauncher;
            FurnaceRecipesService = furnaceRecipesService;
            SpinnerController = spinnerController;
            MapController = mapController;
            Account = account;
            _toolsService = toolsService;
            // The pool arrives as the general interface and is cast down; a pool that does not
            // implement ISurvivalEntityPoolService makes the constructor throw
            // InvalidCastException before any handler is wired.
            EntityPoolService = (ISurvivalEntityPoolService) entityPoolService;

            // The action service is cast to ILocalProcessActionService to reach its Sent event.
            // From this subscription on, each sent action is routed to ProcessActionServiceOnSent
            // until Release removes the handler.
            LocalProcessActionService = (ILocalProcessActionService) tutorialProcessActionService;
            LocalProcessActionService.Sent += ProcessActionServiceOnSent;
            // The chunk resources are loaded in a main-thread task because Unity's Resources API
            // may only be used from the main thread. The constructor therefore returns before
            // ChunksData and DefaultChunk are filled.
            ThreadController.AddTaskToMainThread(LoadChunkData);
        }

        /// <summary>
        /// Raised by the parameterless OnRespawn after the reset player update has been sent.
        /// Release drops all subscribers by assigning null.
        /// </summary>
        public event Action Respawn;

        public int TaskToRestart { get; set; }

        /// <summary>
        /// Writes back the radius saved by OnJoinMap. OnLeaveMap calls it, and other code may call
        /// it too; before any join it writes 0.
        /// </summary>
        public void RestoreLookRadius() {
            OptionsService.SetChunkletLookRadius(InitialLoadRadius);
        }

        /// <summary>
        /// Tears the server down. Pending delayed actions are stopped first, then the action
        /// handler is detached and the references to services and chunk buffers are dropped.
        /// Returns null, so there are no further releasables to process.
        /// </summary>
        public virtual IList<IReleasable> Release() {
            DelayedStartLauncher.StopAll();
            LocalProcessActionService.Sent -= ProcessActionServiceOnSent;
            Respawn = null;
            LocalProcessActionService = null;
            EntityPoolService = null;
            MapController = null;
            ChunksData = null;
            DefaultChunk = null;
            // Asks Unity to unload assets that are no longer referenced, which includes the chunk
            // TextAssets from LoadChunkData; only their byte arrays were ever stored.
            Resources.UnloadUnusedAssets();

            return null;
        }

        /// <summary>
        /// Обработка сообщения.
        /// </summary>
        protected virtual void ProcessActionServiceOnSent(ProtoAction protoAction) {

            // Each action type handled here maps to exactly one handler. In this class the login,
            // setup protocol, subscribe and unsubscribe handlers do nothing, so those actions get
            // no reply.
            switch (protoAction.ProtoActionType) {
                case pMessage.Type.pMsgPlayerMoveAction:
                    OnPlayerMove(protoAction);
                    break;
                case pMessage.Type.pMsgPutBlockAction:
                    OnPutBlock(protoAction);
                    break;
                case pMessage.Type.pMsgSubscribeChunksAction:
                    OnSubscribeChunks(protoAction);
                    break;
                case pMessage.Type.pMsgLoginAction:
                    OnLogin(protoAction);
                    break;
                case pMessage.Type.pMsgSetupProtocolAction:
                    OnSetupProtocol(protoAction);
                    break;
                case pMessage.Type.pMsgJoinMapAction:
                    OnJoinMap(protoAction);
                    break;
                case pMessage.Type.pMsgUnsubscribeChunksAction:
                    OnUnsubscribeChunks(protoAction);
                    break;
                case pMessage.Type.pMsgLeaveMapAction:
                    OnLeaveMap(protoAction);
                    break;
                case pMessage.Type.pMsgHandAction:
                    OnHand(protoAction);
                    break;
                case pMessage.Type.pMsgPingAction:
                    OnPing();
                    break;
                case pMessage.Type.pMsgChatAction:
                    OnChat(protoAction);
                    break;
                case pMessage.Type.pMsgOpenBlockEntityAction:
                    OnOpenBlockEntity(protoAction);
                    break;
                case pMessage.Type.pMsgCloseBlockEntityAction:
                    OnCloseBlockEntity(protoAction);
                    break;
                case pMessage.Type.pMsgMoveInventoryItemAction:
                    OnMoveInventoryItem(protoAction);
                    break;
                case pMessage.Type.pMsgPickItemAction:
                    OnPickItem(protoAction);
                    break;
                case pMessage.Type.pMsgDropItemAction:
                    OnDropItem(protoAction);
                    break;
                case pMessage.Type.pMsgCraftItemAction:
                    OnCraftItem(protoAction);
                    break;
                case pMessage.Type.pMsgRespawnAction:
                    OnRespawn(protoAction);
                    break;
                case pMessage.Type.pMsgFallDownAction:
                    OnFallDown(protoAction);
                    break;
                case pMessage.Type.pMsgSuicideAction:
                    OnSuicide(protoAction);
                    break;

                // These known types are accepted and dropped without any event, so the tutorial
                // neither fails nor answers when the client sends them.
                case pMessage.Type.pMsgMassSubscribeChunksAction:
                case pMessage.Type.pMsgModalSubmitAction:
                case pMessage.Type.pMsgResizeAreaAction:
                case pMessage.Type.pMsgEnterSubAreaEvent:
                case pMessage.Type.pMsgSupplyCommonAction:
                case pMessage.Type.pMsgDropGeneratedItemAction:
                case pMessage.Type.pMsgTimeAction:
                case pMessage.Type.pMsgSwapInventoryItemAction:
                case pMessage.Type.pMsgSelectInventoryItemAction:
                case pMessage.Type.pMsgExchangeOrderAction:
                case pMessage.Type.pMsgBlockDamageAction:
                case pMessage.Type.pMsgInteractAction:
                case pMessage.Type.ACTIVATE_PLAYER_ACTION:
                case pMessage.Type.UPDATE_HOTBAR_ACTION:
                    break;

                // Any other type throws, with the type name passed as the parameter name of
                // ArgumentOutOfRangeException. A message type added to the protocol must therefore
                // be listed above before the client may send it here.
                default:
                    throw new ArgumentOutOfRangeException(protoAction.ProtoActionType.ToString());
            }
        }

        /// <summary>
        /// Чанк надо загружать заранее, чтобы иметь возможность использовать предварительный рейкаст.
        /// </summary>
        protected virtual void LoadChunkData() {
            // The fallback chunk is loaded first. It serves every position in the look square that
            // is not registered below.
            DefaultChunk = Resources.Load<TextAsset>("Tutorial/chunk").bytes;

            // Forty positions are registered: every chunk in the 7x7 square around the origin
            // whose x or z is 2 or 3 away from 0. The 3x3 centre around (0,0) is left to
            // DefaultChunk. Resource names write a minus sign as an underscore, so chunk_2_1 is
            // (-2,-1) and chunk2_1 is (2,-1). Dictionary.Add throws on a repeated key, so this
            // method can run only once per instance.
            ChunksData.Add(new Vector2i(0, 2), Resources.Load<TextAsset>("Tutorial/chunk02").bytes);
            ChunksData.Add(new Vector2i(0, 3), Resources.Load<TextAsset>("Tutorial/chunk03").bytes);
            ChunksData.Add(new Vector2i(0, -2), Resources.Load<TextAsset>("Tutorial/chunk0_2").bytes);
            ChunksData.Add(new Vector2i(0, -3), Resources.Load<TextAsset>("Tutorial/chunk0_3").bytes);
            ChunksData.Add(new Vector2i(1, 2), Resources.Load<TextAsset>("Tutorial/chunk12").bytes);
            ChunksData.Add(new Vector2i(1, 3), Resources.Load<TextAsset>("Tutorial/chunk13").bytes);
            ChunksData.Add(new Vector2i(1, -2), Resources.Load<TextAsset>("Tutorial/chunk1_2").bytes);
            ChunksData.Add(new Vector2i(1, -3), Resources.Load<TextAsset>("Tutorial/chunk1_3").bytes);
            ChunksData.Add(new Vector2i(2, 0), Resources.Load<TextAsset>("Tutorial/chunk20").bytes);
            ChunksData.Add(new Vector2i(2, 1), Resources.Load<TextAsset>("Tutorial/chunk21").bytes);
            ChunksData.Add(new Vector2i(2, 2), Resources.Load<TextAsset>("Tutorial/chunk22").bytes);
            ChunksData.Add(new Vector2i(2, 3), Resources.Load<TextAsset>("Tutorial/chunk23").bytes);
            ChunksData.Add(new Vector2i(2, -1), Resources.Load<TextAsset>("Tutorial/chunk2_1").bytes);
            ChunksData.Add(new Vector2i(2, -2), Resources.Load<TextAsset>("Tutorial/chunk2_2").bytes);
            ChunksData.Add(new Vector2i(2, -3), Resources.Load<TextAsset>("Tutorial/chunk2_3").bytes);
            ChunksData.Add(new Vector2i(3, 0), Resources.Load<TextAsset>("Tutorial/chunk30").bytes);
            ChunksData.Add(new Vector2i(3, 1), Resources.Load<TextAsset>("Tutorial/chunk31").bytes);
            ChunksData.Add(new Vector2i(3, 2), Resources.Load<TextAsset>("Tutorial/chunk32").bytes);
            ChunksData.Add(new Vector2i(3, 3), Resources.Load<TextAsset>("Tutorial/chunk33").bytes);
            ChunksData.Add(new Vector2i(3, -1), Resources.Load<TextAsset>("Tutorial/chunk3_1").bytes);
            ChunksData.Add(new Vector2i(3, -2), Resources.Load<TextAsset>("Tutorial/chunk3_2").bytes);
            ChunksData.Add(new Vector2i(3, -3), Resources.Load<TextAsset>("Tutorial/chunk3_3").bytes);
            ChunksData.Add(new Vector2i(-1, 2), Resources.Load<TextAsset>("Tutorial/chunk_12").bytes);
            ChunksData.Add(new Vector2i(-1, 3), Resources.Load<TextAsset>("Tutorial/chunk_13").bytes);
            ChunksData.Add(new Vector2i(-1, -2), Resources.Load<TextAsset>("Tutorial/chunk_1_2").bytes);
            ChunksData.Add(new Vector2i(-1, -3), Resources.Load<TextAsset>("Tutorial/chunk_1_3").bytes);
            ChunksData.Add(new Vector2i(-2, 0), Resources.Load<TextAsset>("Tutorial/chunk_20").bytes);
            ChunksData.Add(new Vector2i(-2, 1), Resources.Load<TextAsset>("Tutorial/chunk_21").bytes);
            ChunksData.Add(new Vector2i(-2, 2), Resources.Load<TextAsset>("Tutorial/chunk_22").bytes);
            ChunksData.Add(new Vector2i(-2, 3), Resources.Load<TextAsset>("Tutorial/chunk_23").bytes);
            ChunksData.Add(new Vector2i(-2, -1), Resources.Load<TextAsset>("Tutorial/chunk_2_1").bytes);
            ChunksData.Add(new Vector2i(-2, -2), Resources.Load<TextAsset>("Tutorial/chunk_2_2").bytes);
            ChunksData.Add(new Vector2i(-2, -3), Resources.Load<TextAsset>("Tutorial/chunk_2_3").bytes);
            ChunksData.Add(new Vector2i(-3, 0), Resources.Load<TextAsset>("Tutorial/chunk_30").bytes);
            ChunksData.Add(new Vector2i(-3, 1), Resources.Load<TextAsset>("Tutorial/chunk_31").bytes);
            ChunksData.Add(new Vector2i(-3, 2), Resources.Load<TextAsset>("Tutorial/chunk_32").bytes);
            ChunksData.Add(new Vector2i(-3, 3), Resources.Load<TextAsset>("Tutorial/chunk_33").bytes);
            ChunksData.Add(new Vector2i(-3, -1), Resources.Load<TextAsset>("Tutorial/chunk_3_1").bytes);
            ChunksData.Add(new Vector2i(-3, -2), Resources.Load<TextAsset>("Tutorial/chunk_3_2").bytes);
            ChunksData.Add(new Vector2i(-3, -3), Resources.Load<TextAsset>("Tutorial/chunk_3_3").bytes);
        }

        /// <summary>
        /// Queues chunk data for every position in the square of the current look radius, which is
        /// read when the outer task runs. With radius 3 that is 7 x 7 = 49 chunks: 40 come from
        /// ChunksData and 9 from DefaultChunk. The outer task runs at normal priority. Each chunk
        /// becomes its own delayed high-priority task, started after 20 when withDelay is set, as
        /// on respawn, and after 1 otherwise.
        /// </summary>
        protected virtual void LoadChunks(bool withDelay = false) {
            ThreadController.AddTask(delegate {
                                                 // Устанавливаем для всех чанков флаг IsReady в false.
                                                 int lookRadius = OptionsService.Options.ChunkletLookRadius;
                                                 // This first pass marks every chunk in the square
                                                 // not ready before the second pass queues any chunk
                                                 // data; Map.GetChunk has to return a chunk for every
                                                 // position in the square.
                                                 for (int i = -lookRadius; i <= lookRadius; i++) {
                                                     for (int j = -lookRadius; j <= lookRadius; j++) {

                                                         var pos = new Vector2i(i, j);

                                                         var chunk = Map.GetChunk(pos);
                                                         chunk.IsReady = false;
                                                     }
                                                 }

                                                 for (int i = -lookRadius; i <= lookRadius; i++) {
                                                     for (int j = -lookRadius; j <= lookRadius; j++) {
                                                         // The loop counters are copied into locals because a
                                                         // C# for-loop variable is a single variable shared
                                                         // by all iterations. Lambdas capturing i or j
                                                         // directly would all see the value it has after the
                                                         // loop, 4 for radius 3. chunk, spawn and
                                                         // chunkPosition are declared inside the body, so
                                                         // each iteration gets its own.
                                                         int x = i;
                                                         int z = j;
                                                         byte[] chunk;
                                                         bool spawn = false;
                                                         var chunkPosition = new Vector2i(i, j);
                                                         // Positions with bundled data are flagged as spawn
                                                         // and not rentable. For example, (2,0) is sent as
                                                         // spawn with the chunk20 data, while (1,1) gets
                                                         // DefaultChunk with is_spawn false and is_rentable
                                                         // true.
                                                         if (ChunksData.ContainsKey(chunkPosition)) {
                                                             spawn = true;
                                                             chunk = ChunksData[chunkPosition];
                                                         } else {
                                                             chunk = DefaultChunk;
                                                         }
                                                         DelayedStartLauncher.PerformAction(() => {
                                                             ThreadController.AddTask(() => {
                                                                 // The event carries changes_ttl 0 and the packed
                                                                 // chunk bytes unchanged, and ProcessChunkDataEvent
                                                                 // receives it together with the same position.
                                                                 var pEvent = new pChunkDataEvent {
                                                                     changes_ttl = 0,
                                                                     chunk_position = new pChunkPosition {x = x, z = z},
                                                                     is_spawn = spawn,
                                                                     packed_tdls = chunk,
                                                                     is_rentable = !spawn
                                                                 };
                                                                 ProcessEventService.ProcessChunkDataEvent(
                                                                     chunkPosition,
                                                                     pEvent);
                                                             }, Priority.High, TaskType.ChunkData, false);
                                                         }, withDelay ? 20 : 1, false);

                                                     }
                                                 }
                                             }, Priority.Normal, TaskType.ChunkData, false);
        }

        /// <summary>
        /// Echoes the player's chat text back as a chat event. The sender pPlayer carries only the
        /// current locale prefix, with no name or id.
        /// </summary>
        protected virtual void OnChat(ProtoAction protoAction) {

            pChatAction pAction = protoAction.Msg.chat_action;

            ProcessEventService.ProcessProtoChatEvent(
                new pPlayer {
                    user = new pUserInfo {
                        language = Planet.Tools.Tools.LocalePrefix
                    }
                },
                pAction.message);
        }

        /// <summary>
        /// Reports the container as closed and forgets it, so any later move action is ignored
        /// until another block entity is opened.
        /// </summary>
        protected virtual void OnCloseBlockEntity(ProtoAction protoAction) {

            ProcessEventService.ProcessEntityClosedEvent();
            ActiveTileEntity = null;
        }

        /// <summary>
        /// Performs a craft in three reports. The components are removed through the tutorial
        /// inventory controller, the whole main inventory is resent slot by slot, and then the
        /// result slot is sent with its raised count. The cast requires the player's controller to
        /// be a TutorialInventoryController and throws otherwise.
        /// </summary>
        private void OnCraftItem(ProtoAction protoAction) {

            pCraftItemAction pAction = protoAction.Msg.craft_item_action;
            IRecipe usedRecipe = CraftRecipesService.GetRecipeById(pAction.recipe_id);
            var tc = (TutorialInventoryController) PlayerController.InventoryController;

            // Each component is passed as a clone rather than as the recipe's own ItemStack
            // instance.
            for (int i = 0; i < usedRecipe.Components.Length; i++) {
                tc.RemoveItemStackFromInventory(usedRecipe.Components[i].Clone(), true);
            }

            var updatedSlots = new List<int>();
            var slotContents = new List<pItemStack>();

            // Every slot of MainInventory is listed, changed or not, so the client gets a full
            // snapshot after the removals; updatedSlots[k] is always k.
            ItemStack[] mainInventory = PlayerController.InventoryController.Inventory.MainInventory;
            for (int i = 0; i < mainInventory.Length; i++) {
                updatedSlots.Add(i);
                slotContents.Add(EventServiceFactory.CreatePItemStack(mainInventory[i]));
            }
            ProcessEventService.ProcessInventoryUpdatedEvent(updatedSlots, slotContents);

            // The result goes to the slot that FirstAvailableStackIndex offers for the crafting
            // result. Its count is the slot's current size plus the result size, with an empty
            // slot counting as 0: 3 planks already there and a recipe yielding 4 give 7.
            int itemDestIndex = PlayerController.InventoryController.FirstAvailableStackIndex(usedRecipe.CraftingResult);

            ProcessEventService.ProcessInventoryUpdatedEvent(
                new List<int> {
                    itemDestIndex
                },
                new List<pItemStack> {
                    EventServiceFactory.CreatePItemStack(
                        usedRecipe.CraftingResult.Item.Id,
                        usedRecipe.CraftingResult.ItemDamage,
                        (InventorySurvival[itemDestIndex]?.StackSize ?? 0) + usedRecipe.CraftingResult.StackSize)
                });

            // After the success event the hand moves to the result slot, so the crafted item is
            // selected at once.
            ProcessEventService.ProcessCraftingSucceededEvent();
            ProcessEventService.ProcessMyPlayerUpdatedEvent(new pPlayer { hand_slot = itemDestIndex });
        }

        /// <summary>
        /// Turns the dropped amount into a map item entity beside the player and then reports the
        /// inventory slot.
        /// </summary>
        private void OnDropItem(ProtoAction protoAction) {

            var pAction = protoAction.Msg.drop_item_action;

            // The entity sits at the player's position raised 0.5 on y, given as its chunk plus
            // coordinates local to that chunk. Its id comes from the static MapEntityId counter,
            // which is post-incremented, so the next drop or broken block gets the following id,
            // even across instances.
            var pEvent = new pMapEntityUpdatedEvent {
                source_entity_id = Account.PlayerId,
                entity = new pMapEntity {
                    position = new pMapPosition {
                        chunk_position = new pChunkPosition {
                            x = PlayerController.Position3I.ToChunkPosition().X,
                            z = PlayerController.Position3I.ToChunkPosition().Z
                        },
                        x = Chunk.ToLocalPosition(PlayerController.Position + new Vector3(0, 0.5f, 0)).x,
                        y = Chunk.ToLocalPosition(PlayerController.Position + new Vector3(0, 0.5f, 0)).y,
                        z = Chunk.ToLocalPosition(PlayerController.Position + new Vector3(0, 0.5f, 0)).z
                    },
                    item_entity = new pItemEntity {
                        item_stack = EventServiceFactory.CreatePItemStack(
                            InventorySurvival[pAction.slot].Item.Id,
                            InventorySurvival[pAction.slot].ItemDamage,
                            pAction.count,
                            0)
                    },
                    entity_id = MapEntityId++
                }
            };

            // The entity is published first; the source slot is then sent as a stack with id,
            // damage and count all 0.
            ProcessEventService.ProcessMapEntityUpdatedEvent(pEvent);
            ProcessEventService.ProcessInventoryUpdatedEvent(new List<int> {
                                                          pAction.slot
                                                      },
                                                      new List<pItemStack> {
                                                          EventServiceFactory.CreatePItemStack(0,
                                                                                               0,
                                                                                               0,
                                                                                               0)
                                                      });
        }

        /// <summary>
        /// Damage is the fall height minus SafeHeightToFall, truncated toward zero by the int cast:
        /// a fall_height of 7.8 with a safe height of 3 removes 4 health. The damaged event marks
        /// the player killed once health is 0 or less, and the new health then goes out as a player
        /// update.
        /// </summary>
        private void OnFallDown(ProtoAction protoAction) {

            pFallDownAction pAction = protoAction.Msg.fall_down_action;

            PlayerController.Health -= (int) (pAction.fall_height - _toolsService.SetupProtocolSettings.SafeHeightToFall);
            ProcessEventService.ProcessEntityDamagedEvent(PlayerController.Id, 0, PlayerController.Health <= 0, pDamageType.fall);
            ProcessEventService.ProcessMyPlayerUpdatedEvent(new pPlayer {health = PlayerController.Health});
        }

        /// <summary>
        /// Keeps CurrentInventorySlot in step with the client's hand, so that OnPutBlock knows
        /// which stack to decrement.
        /// </summary>
        private void OnHand(ProtoAction protoAction) {

            pHandAction pAction = protoAction.Msg.hand_action;
            // The slot is taken when the field is set; a hand action that carries the picked item
            // instead follows the player's own current slot, and a gesture keeps the slot.
            if(pAction.item_slotSpecified) {
                CurrentInventorySlot = pAction.item_slot;
            } else if(pAction.item != null) {
                CurrentInventorySlot = PlayerController.CurrentItemSlot;
            }
        }

        /// <summary>
        /// Answers a join with a fixed tutorial start: a player at a set position with full stats,
        /// a room description, and then the chunks around the origin.
        /// </summary>
        protected virtual void OnJoinMap(ProtoAction protoAction) {

            // Saved before it is overwritten, so that RestoreLookRadius can bring back the
            // player's own setting on leave.
            InitialLoadRadius = OptionsService.Options.ChunkletLookRadius;
            OptionsService.SetChunkletLookRadius(3);
            // Radius 3 makes LoadChunks cover x and z from -3 to 3, which is exactly the span of
            // the bundled chunk files.
            MapController.SetLookRadius(3);

            var mapPos = new pMapPosition {
                chunk_position = new pChunkPosition {x = 0, z = 0},
                x = 0,
                y = 51,
                z = 0
            };

            // The starting player is in chunk (0,0) at local height 51, with 20 health, 20 food,
            // hand slot 0 and an empty inventory; this matches the position OnRespawn uses. The
            // second argument is 0.
            ProcessEventService.ProcessJoinMapSucceeded(new pPlayer {
                                                              hand_slot = 0,
                                                              health = 20,
                                                              food_points = 20,
                                                              inventory = new pInventory(),
                                                              position = mapPos
                                                          },
                                                          0);

            // The room is reported as 256 blocks tall and not rentable.
            ProcessEventService.ProcessRoomUpdatedEvent(new pRoom {
                                                              chunk_height = 256,
                                                              is_rentable = false
                                                          });

            // Chunks are queued only after the join and room events, using the radius just set and
            // no extra delay.
            LoadChunks();
        }

        /// <summary>
        /// Restores the saved look radius, then reports the map as left with true.
        /// </summary>
        private void OnLeaveMap(ProtoAction protoAction) {

            RestoreLookRadius();
            ProcessEventService.ProcessMapLeftEvent(true);
        }

        /// <summary>
        /// Login is consumed without a reply.
        /// </summary>
        private void OnLogin(ProtoAction protoAction) {
        }

        /// <summary>
        /// Moves items between the player's inventory and the open chest or furnace by sending slot
        /// updates built from the current stack sizes; a furnace with items in slots 0 and 1
        /// afterwards starts a timed smelt. Each removal follows one rule: remaining is the current
        /// size minus the count, and a remaining count of 0 or less is sent as an empty stack.
        /// Moving 2 of 5 leaves 3, and moving 5 of 5 clears the slot.
        /// </summary>
        private void OnMoveInventoryItem(ProtoAction protoAction) {

            pMoveInventoryItemAction moveInventoryItem = protoAction.Msg.move_inventory_item_action;

            // ActiveTileEntity is set only by OnOpenBlockEntity and cleared by OnCloseBlockEntity.
            // A move that arrives with no open block entity is ignored.
            if(ActiveTileEntity == null) {
                return;
            }
            if(ActiveTileEntity.Type == TileEntityType.Chest) {

                var chestTileEntity = (IChestTileEntity)ActiveTileEntity;
                // From the player's slot into the chest: the shrunken player slot is sent first,
                // then the chest slot that receives the items.
                if(!moveInventoryItem.to_player_inventory) {

                    int newSourceSlotAmount = InventorySurvival[moveInventoryItem.source_slot].StackSize - moveInventoryItem.count;
                    ProcessEventService.ProcessInventoryUpdatedEvent(new List<int> {
                                                                  moveInventoryItem.source_slot
                                                              },
                                                              new List<pItemStack> {
                                                                  EventServiceFactory.CreatePItemStack(
                                                                      newSourceSlotAmount > 0
                                                                          ? moveInventoryItem.item_type
                                                                          : 0,
                                                                      newSourceSlotAmount > 0
                                                                          ? InventorySurvival[moveInventoryItem.source_slot].ItemDamage
                                                                          : 0,
                                                                      newSourceSlotAmount > 0
                                                                          ? newSourceSlotAmount
                                                                          : 0,
                                                                      0)
                                                              });

                    // The target is the first of the 27 chest slots that is empty or holds the
                    // same item id and damage. If none matches, the index stays 0. For example,
                    // slot 0 with another item and slot 1 empty gives 1.
                    int newTargetIndex = 0;
                    for(int i = 0; i < 27; i++) {

                        if(chestTileEntity[i] == null
                           || (chestTileEntity[i].Item.Id == moveInventoryItem.item_type
                               && chestTileEntity[i].ItemDamage == InventorySurvival[moveInventoryItem.source_slot].ItemDamage)) {

                            newTargetIndex = i;
                            break;
                        }
                    }
                    // The target count is the chest slot's current size plus the moved count, with
                    // an empty slot counting as 0: 10 there and 4 moved give 14.
                    ProcessEventService.ProcessInventoryUpdatedEvent(new List<int> {
                                                                  newTargetIndex
                                                              },
                                                              new List<pItemStack> {
                                                                  EventServiceFactory.CreatePItemStack(
                                                                      moveInventoryItem.item_type,
                                                                      InventorySurvival[moveInventoryItem.source_slot]
                                                                          ?.ItemDamage ?? 0,
                                                                      (chestTileEntity[newTargetIndex]?.StackSize ?? 0) +
                                                                      moveInventoryItem.count)
                                                              });
                } else {

                    // From the chest into the player's inventory. The chest stack at source_slot
                    // supplies the damage value and, through FirstAvailableStackIndex, decides
                    // which player slot receives the items.
                    ItemStack prevTargetItemStack = chestTileEntity[moveInventoryItem.source_slot];
                    int newTargetIndex = PlayerController.InventoryController.FirstAvailableStackIndex(prevTargetItemStack);
                    byte newTargetIndexAmount = (InventorySurvival[newTargetIndex]?.StackSize) ??  0;
                    ProcessEventService.ProcessInventoryUpdatedEvent(new List<int> {
                                                                  newTargetIndex
                                                              },
                                                              new List<pItemStack> {
                                                                  EventServiceFactory.CreatePItemStack(
                                                                      moveInventoryItem.item_type,
                                                                      prevTargetItemStack.ItemDamage,
                                                                      newTargetIndexAmount
                                                                      + moveInventoryItem.count)
                                                              });

                    // The chest slot is reduced by the moved count after the player slot has been
                    // reported. An empty chest slot counts as 0 and is sent as empty.
                    int newSourceSlotCount = chestTileEntity[moveInventoryItem.source_slot] != null
                                                  ? chestTileEntity[moveInventoryItem.source_slot].StackSize - moveInventoryItem.count
                                                  : 0;
                    ProcessEventService.ProcessInventoryUpdatedEvent(
                        new List<int> {
                            moveInventoryItem.source_slot
                        },
                        new List<pItemStack> {
                            EventServiceFactory.CreatePItemStack(
                                newSourceSlotCount > 0
                                    ? moveInventoryItem.item_type
                                    : 0,
                                newSourceSlotCount > 0
                                    ? prevTargetItemStack.ItemDamage
                                    : 0,
                                newSourceSlotCount > 0
                                    ? newSourceSlotCount
                                    : 0,
                                0)
                        });
                }
            }

            // Checked separately from the chest branch; a tile entity has only one type, so at
            // most one of the two branches runs.
            if(ActiveTileEntity.Type == TileEntityType.Furnace) {

                // Furnace slots as this code uses them: slot 0 holds what GetSmeltingResult reads,
                // slot 1 loses one unit when burning starts, and slot 2 receives the result.
                var furnaceTileEntity = (IFurnaceTileEntity) ActiveTileEntity;

                if(!moveInventoryItem.to_player_inventory) {

                    // Перемещение из инвентаря в печку.
                    // Выбираем количество элементов, остающихся в инвентаре.
                    int updatedCountOfPlayerInventoryItems = InventorySurvival[moveInventoryItem.source_slot] != null
                                                                 ? InventorySurvival[moveInventoryItem.source_slot].StackSize - moveInventoryItem.count
                                                                 : 0;

                    // Проставляем слот, где предмет был раньше.
                    ProcessEventService.ProcessInventoryUpdatedEvent(
                        new List<int> {
                            moveInventoryItem.source_slot
                        },
                        new List<pItemStack> {
                            EventServiceFactory.CreatePItemStack(
                                updatedCountOfPlayerInventoryItems > 0
                                    ? moveInventoryItem.item_type
                                    : 0,
                                updatedCountOfPlayerInventoryItems > 0
                                    ? InventorySurvival[moveInventoryItem.source_slot].ItemDamage
                                    : 0,
                                updatedCountOfPlayerInventoryItems > 0
                                    ? updatedCountOfPlayerInventoryItems
                                    : 0,
                                0)
                        });

                    // Проставляем новый слот в печке, куда предмет был перемещен.
                    ProcessEventService.ProcessInventoryUpdatedEvent(new List<int> {
                                                                  moveInventoryItem.target_slot
                                                              },
                                                              new List<pItemStack> {
                                                                  EventServiceFactory.CreatePItemStack(
                                                                      moveInventoryItem.item_type,
                                                                      InventorySurvival[moveInventoryItem.source_slot]?.ItemDamage ?? 0,
                                                                      (furnaceTileEntity[moveInventoryItem.target_slot]?.StackSize ?? 0)
                                                                      + moveInventoryItem.count)
                                                              });
                } else {

                    // Выбираем инфо о предмете, который мы перемещаем из печки в инвентарь.
                    ItemStack prevTargetItemStack = furnaceTileEntity[moveInventoryItem.source_slot];

                    // Узнаём первый слот в инвенторе,куда можно разместить новый предмет.
                    int newTargetIndex = PlayerController.InventoryController.FirstAvailableStackIndex(prevTargetItemStack);

                    // Узнаем количество уже имеющихся в слоте предметов в инвентаре.
                    byte newTargetIndexAmount = (InventorySurvival[newTargetIndex]?.StackSize) ??  0;

                    // Проставим новый слот в инвенторе, куда будет перемещен предмет из печки.
                    ProcessEventService.ProcessInventoryUpdatedEvent(new List<int> {
                                                                  newTargetIndex
                                                              },
                                                              new List<pItemStack> {
                                                                  EventServiceFactory.CreatePItemStack(
                                                                      moveInventoryItem.item_type,
                                                                      prevTargetItemStack.ItemDamage,
                                                                      newTargetIndexAmount
                                                                      + moveInventoryItem.count)
                                                              });

                    // Выбираем количество элементов, остающихся в печке.
                    int updatedCountOfFurnaceItems = furnaceTileEntity[moveInventoryItem.source_slot] != null
                                                         ? furnaceTileEntity[moveInventoryItem.source_slot].StackSize - moveInventoryItem.count
                                                         : 0;
                    // Проставляем слот с предметом в печке, откуда мы перемещаем.
                    ProcessEventService.ProcessInventoryUpdatedEvent(
                        new List<int> {
                            moveInventoryItem.source_slot
                        },
                        new List<pItemStack> {
                            EventServiceFactory.CreatePItemStack(
                                updatedCountOfFurnaceItems > 0
                                    ? moveInventoryItem.item_type
                                    : 0,
                                updatedCountOfFurnaceItems > 0
                                    ? prevTargetItemStack.ItemDamage
                                    : 0,
                                updatedCountOfFurnaceItems > 0
                                    ? updatedCountOfFurnaceItems
                                    : 0,
                                0)
                        });
                }

                // Если в печку положили топливо и предмет для обжига.
                if(furnaceTileEntity[0] != null && furnaceTileEntity[1] != null) {
                    // Burning starts only when slots 0 and 1 both hold items. The three furnace
                    // slots are sent as the block entity's inventory, together with a fuel process
                    // and an item process that each run from the current tick to 200 ticks later.
                    var furnaceItemStacks = new List<pItemStack>();
                    for(int i = 0; i < 3; i++) {
                        furnaceItemStacks.Add(EventServiceFactory.CreatePItemStack(furnaceTileEntity[i]));
                    }

                    var inventory = new pInventory();
                    inventory.item_stacks.AddRange(furnaceItemStacks);
                    ProcessEventService.ProcessBlockEntityUpdatedEvent(new pBlockEntity {
                                                                          block_index = TDLBlockParser.PackPos(
                                                                              ActiveTileEntity.BlockPosition),
                                                                          chunk_position = new pChunkPosition {
                                                                              x = ActiveTileEntity.ChunkPosition.X,
                                                                              z = ActiveTileEntity.ChunkPosition.Z
                                                                          },
                                                                          type = pBlockEntityType.furnace,
                                                                          furnace = new pFurnace {
                                                                              fuel_burning_process = new pProcess {
                                                                                                         is_active = true,
                                                                                                         start_time = _toolsService.TimeController.Ticks,
                                                                                                         end_time = _toolsService.TimeController.Ticks + 200
                                                                                                     },
                                                                                                         item_burning_process =
                                                                                                             new pProcess
                                                                                                             {
                                                                                                                 is_active = true,
                                                                                                                 start_time =
                                                                                                                     _toolsService.TimeController.Ticks,
                                                                                                                 end_time =
                                                                                                                     _toolsService.TimeController.Ticks + 200
                                                                                                             }
                                                                                                },
                                                                          inventory = inventory
                                                                      });

                    // Забераем у игрока один кусок из стопки с топливом.
                    int fuelCountLeft = furnaceTileEntity[1] != null
                                           ? furnaceTileEntity[1].StackSize - 1
                                           : 0;

                    // Slot 1 is sent one lower and is cleared when its last unit is used, so a
                    // stack of 1 becomes empty.
                    ProcessEventService.ProcessInventoryUpdatedEvent(new List<int> {
                                                                  1
                                                              },
                                                              new List<pItemStack> {
                                                                  EventServiceFactory.CreatePItemStack(
                                                                      fuelCountLeft > 0
                                                                          ? furnaceTileEntity[1].Item.Id
                                                                          : 0,
                                                                      fuelCountLeft > 0
                                                                          ? furnaceTileEntity[1].ItemDamage
                                                                          : 0,
                                                                      fuelCountLeft > 0
                                                                          ? fuelCountLeft
                                                                          : 0,
                                                                      0)
                                                              });
                    // The open entity is copied into a local so that the delayed callback still
                    // addresses this furnace if a close or another open clears or replaces
                    // ActiveTileEntity first. furnaceTileEntity is also a local and is captured
                    // the same way.
                    ITileEntity smeltingTileEntity = ActiveTileEntity;
                    // After a delay of 10000 the smelt completes: one result is added to slot 2,
                    // one unit is removed from slot 0, and the furnace is reported with both
                    // processes inactive. The callback reads the furnace slots when it runs, not
                    // when it was scheduled.
                    DelayedStartLauncher.PerformAction(delegate {
                                                            // Готовим предмет после обжига.
                                                            ItemStack newBurntItemStack = FurnaceRecipesService.GetSmeltingResult(furnaceTileEntity[0]);

                                                            // Slot 2 grows by one per completed smelt and starts
                                                            // at 1 when it was empty.
                                                            int prevSlotCount = furnaceTileEntity[2] != null
                                                                                 ? furnaceTileEntity[2].StackSize + 1
                                                                                 : 1;

                                                            ProcessEventService.ProcessInventoryUpdatedEvent(
                                                                new List<int> {
                                                                    2
                                                                },
                                                                new List<pItemStack> {
                                                                    EventServiceFactory.CreatePItemStack(
                                                                        newBurntItemStack.Item.Id,
                                                                        newBurntItemStack.ItemDamage,
                                                                        prevSlotCount)
                                                                });

                                                            // Уводим предмет из печки.
                                                            ProcessEventService.ProcessInventoryUpdatedEvent(
                                                                new List<int> {
                                                                    0
                                                                },
                                                                new List<pItemStack> {
                                                                    EventServiceFactory.CreatePItemStack(
                                                                        furnaceTileEntity[0].StackSize - 1 > 0
                                                                            ? furnaceTileEntity[0].Item.Id
                                                                            : 0,
                                                                        furnaceTileEntity[0].StackSize - 1 > 0
                                                                            ? furnaceTileEntity[0].ItemDamage
                                                                            : 0,
                                                                        furnaceTileEntity[0].StackSize - 1 > 0
                                                                            ? furnaceTileEntity[0].StackSize - 1
                                                                            : 0)
                                                                });

                                                            // The inventory sent with the inactive furnace is
                                                            // read from the tile entity's own slots at this
                                                            // point.
                                                            var furnaceItemStacks = new List<pItemStack>();
                                                            for(int i = 0; i < 3; i++) {
                                                                furnaceItemStacks.Add(EventServiceFactory.CreatePItemStack(furnaceTileEntity[i]));
                                                            }

                                                            var inventory = new pInventory();
                                                            inventory.item_stacks.AddRange(furnaceItemStacks);

                                                            ProcessEventService.ProcessBlockEntityUpdatedEvent(
                                                                new pBlockEntity {
                                                                    block_index = TDLBlockParser.PackPos(
                                                                        smeltingTileEntity.BlockPosition),
                                                                    chunk_position = new pChunkPosition {
                                                                        x = smeltingTileEntity.ChunkPosition.X,
                                                                        z = smeltingTileEntity.ChunkPosition.Z
                                                                    },
                                                                    type = pBlockEntityType.furnace,
                                                                    furnace = new pFurnace {
                                                                        fuel_burning_process = new pProcess {
                                                                            is_active = false
                                                                        },
                                                                        item_burning_process = new pProcess {
                                                                            is_active = false
                                                                        }
                                                                    },
                                                                    inventory = inventory
                                                                });
                                                        },
                                                        10000,
                                                        true);
                }
            }
        }

        /// <summary>
        /// Opens a chest or furnace with empty contents. An action for a chunk that is not loaded
        /// is ignored. The block id at the position chooses 27 empty stacks for a chest or 3 for
        /// either furnace id. The resulting block entity event is sent to listeners and is also
        /// used to set up a new tile entity, which becomes ActiveTileEntity.
        /// </summary>
        private void OnOpenBlockEntity(ProtoAction protoAction) {

            var pAction = protoAction.Msg.open_block_entity_action;
            var chunkPosition = new Vector2i(pAction.chunk_position.x, pAction.chunk_position.z);

            if(!Map.IsChunkPresent(chunkPosition)) {
                return;
            }

            // block_index is unpacked to a position inside the chunk and combined with the chunk
            // position into a world block position.
            Vector3i pos = Chunk.ToWorldPosition(chunkPosition,
                                                  TDLBlockParser.ExtractPosition(pAction.block_index));

            BlockData data = Map.GetBlockData(pos);

            var itemStacks = new List<pItemStack>();
            if(data.Id == BlockFactory.ChestId) {
                for(int i = 0; i < 27; i++) {
                    itemStacks.Add(new pItemStack());
                }
            }
            if(data.Id == BlockFactory.FurnaceId || data.Id == BlockFactory.FurnaceActiveId) {
                for(int i = 0; i < 3; i++) {
                    itemStacks.Add(new pItemStack());
                }
            }

            var inventory = new pInventory();
            inventory.item_stacks.AddRange(itemStacks);
            // The type is chest only for the chest id and furnace for every other id.
            var pEvent = new pBlockEntity {
                block_index = pAction.block_index,
                type = data.Id == BlockFactory.ChestId ? pBlockEntityType.chest : pBlockEntityType.furnace,
                chunk_position = pAction.chunk_position,
                inventory = inventory,
            };

            ProcessEventService.ProcessBlockEntityOpenedEvent(pEvent);
            // A new tile entity is built on every open from the same event, so each opened
            // container starts from the empty inventory built above.
            ITileEntity tileEntity = TileEntityFactory.CreateTileEntity(pEvent.type);
            tileEntity.Initialize(pEvent);
            ActiveTileEntity = tileEntity;
        }

        /// <summary>
        /// Adds a dropped item to the inventory when its entity is in the droppable pool, then
        /// reports the pickup of that entity id by this player.
        /// </summary>
        private void OnPickItem(ProtoAction protoAction) {

            pPickItemAction pAction = protoAction.Msg.pick_item_action;

            if(EntityPoolService.DroppableItemsPool.ContainsKey(pAction.entity_id)) {

                ItemStack itemStack = EntityPoolService.DroppableItemsPool[pAction.entity_id].DroppableItem.ItemStack;
                // This copy only serves to ask FirstAvailableStackIndex for a slot; the damage is
                // narrowed to byte for the factory.
                ItemStack pickedItemStack = ItemStackFactory.CreateItemStack(
                    itemStack.Item.Id,
                    itemStack.StackSize,
                    (byte) itemStack.ItemDamage,
                    0);

                int itemDestIndex = PlayerController.InventoryController.FirstAvailableStackIndex(pickedItemStack);
                // The count sent is the slot's current size plus the whole picked stack: an empty
                // slot and a stack of 3 give 3.
                ProcessEventService.ProcessInventoryUpdatedEvent(new List<int> {
                                                                  itemDestIndex
                                                              },
                                                              new List<pItemStack> {
                                                                  EventServiceFactory.CreatePItemStack(
                                                                      itemStack.Item.Id,
                                                                      itemStack.ItemDamage,
                                                                      (InventorySurvival[itemDestIndex]?.StackSize ?? 0)
                                                                      + itemStack.StackSize)
                                                              });
            }

            // Sent even for ids not in the pool, in which case no inventory update comes before
            // it.
            ProcessEventService.ProcessItemPickedUpEvent(pAction.entity_id, Account.PlayerId);
        }

        /// <summary>
        /// Answers each ping with a ping event.
        /// </summary>
        protected virtual void OnPing() {

            ProcessEventService.ProcessPingEvent();
        }

        /// <summary>
        /// Keeps the player off spawn chunks. A move into a chunk whose IsSpawnChunk flag is set
        /// gets a player_on_spawn failure that rolls the player back to PrevPos. Any other move is
        /// accepted without a reply and becomes the new PrevPos. Only the target chunk is checked,
        /// not the position inside it.
        /// </summary>
        protected virtual void OnPlayerMove(ProtoAction protoAction) {

            pPlayerMoveAction pAction = protoAction.Msg.player_move_action;
            var chunkPos = new Vector2i(pAction.player_position.chunk_position.x, pAction.player_position.chunk_position.z);

            if(Map.GetChunk(chunkPos).IsSpawnChunk) {
                ProcessEventService.ProcessPlayerMoveFailedEvent(
                    new Model.Network.Protobuf.Event.PlayerMoveFailedEvent(new pMessage {
                        player_move_failed_event = new pPlayerMoveFailedEvent {
                            error_code = ActionError.player_on_spawn,
                            rollback_position = PrevPos
                        },
                        type = pMessage.Type.pMsgPlayerMoveFailedEvent
                    }));
            } else {
                PrevPos = pAction.player_position;
            }

        }

        /// <summary>
        /// Handles both breaking and placing, told apart by the block type packed in block_tdl. Air
        /// means the block at the target is removed and dropped as an item; any other type means
        /// one unit is taken from CurrentInventorySlot.
        /// </summary>
        private void OnPutBlock(ProtoAction protoAction) {

            pPutBlockAction pAction = protoAction.Msg.put_block_action;

            var blockId = TDLBlockParser.ExtractType(pAction.block_tdl);
            if(blockId == BlockFactory.AirId) {

                // если удаляем блок

                var chunkPosition = new Vector2i(pAction.chunk_position.x, pAction.chunk_position.z);
                // Breaking a block in a chunk that is not loaded is ignored.
                if(!Map.IsChunkPresent(chunkPosition)) { return; }

                var blockPos = Chunk.ToWorldPosition(
                    chunkPosition,
                    TDLBlockParser.ExtractPosition(pAction.block_index));

                // After a delay of 200 the chunklet holding the block is marked priority dirty.
                // The lambda captures blockPos, so it acts on this block's chunklet.
                DelayedStartLauncher.PerformAction(delegate { Map.GetChunkletData(Chunklet.ToChunkletPosition(blockPos)).SetPriorityDirty(); }, 200, true);

                // The id is read from the map when the action is handled and becomes the dropped
                // item's id, with damage 0 and count 1.
                byte blockItemId = Map.GetBlockData(blockPos).Id;

                // The drop is placed at the block centre, 0.5 from the corner on each axis, given
                // as chunk plus local coordinates, and takes the next MapEntityId.
                ProcessEventService.ProcessMapEntityUpdatedEvent(new pMapEntityUpdatedEvent {
                    entity = new pMapEntity {
                        position = new pMapPosition {
                            chunk_position = new pChunkPosition {
                                x = blockPos.ToChunkPosition().X,
                                z = blockPos.ToChunkPosition().Z
                            },
                            x = Chunk.ToLocalPosition((Vector3) blockPos + new Vector3(.5f, .5f, .5f)).x,
                            y = Chunk.ToLocalPosition((Vector3) blockPos + new Vector3(.5f, .5f, .5f)).y,
                            z = Chunk.ToLocalPosition((Vector3) blockPos + new Vector3(.5f, .5f, .5f)).z
                        },
                        item_entity = new pItemEntity {
                            item_stack = EventServiceFactory.CreatePItemStack(
                                blockItemId,
                                0,
                                1,
                                0)
                        },
                        entity_id = MapEntityId++,
                        type = pMapEntityType.item
                    }
                });
            } else {

                // Placing takes one unit from the selected slot. 5 leaves 4, sent with blockId as
                // the item id; 1 leaves 0, sent as an empty slot. An empty slot counts as 0, gives
                // -1, and is also sent as empty.
                int newCount = (InventorySurvival[CurrentInventorySlot]?.StackSize ?? 0) - 1;

                ProcessEventService.ProcessInventoryUpdatedEvent(new List<int> {
                                                              CurrentInventorySlot
                                                          },
                                                          new List<pItemStack> {
                                                              EventServiceFactory.CreatePItemStack(
                                                                  newCount > 0
                                                                      ? blockId
                                                                      : 0,
                                                                  0,
                                                                  newCount > 0
                                                                      ? newCount
                                                                      : 0,
                                                                  0)
                                                          });
            }
        }

        /// <summary>
        /// Resets the player to the tutorial start: the camera is restored, the look radius is set
        /// to 3 again, and a player update sets full health, hand slot 0, no combat time, an empty
        /// inventory, a hotbar of slots 0 to 9, and the start position in chunk (0,0) at height 51
        /// with pitch and yaw 0.
        /// </summary>
        protected virtual void OnRespawn(ProtoAction protoAction) {

            PlayerController.RestoreCameraPosition();
            OptionsService.SetChunkletLookRadius(3);

            ProcessEventService.ProcessMyPlayerUpdatedEvent(new pPlayer {
                hand_slot = 0,
                health = 20,
                in_battle_till_tick = 0,
                inventory = new pInventory(),
                hotbar = {0, 1, 2, 3, 4, 5, 6, 7, 8, 9},
                position = new pMapPosition {
                    chunk_position = new pChunkPosition {
                        x = 0,
                        z = 0
                    },
                    x = 0,
                    y = 51,
                    z = 0,
                    pitch = 0,
                    yaw = 0
                }
            });

            // Respawn subscribers run after the reset player update has been sent and before the
            // current item is initialized again.
            OnRespawn();

            PlayerController.InitializeCurrentItem(0, false, false);
            // Chunks are loaded again with the longer per-chunk delay of 20 instead of 1.
            LoadChunks(true);
        }

        /// <summary>
        /// Setup protocol gets no reply here; a subclass may override this.
        /// </summary>
        protected virtual void OnSetupProtocol(ProtoAction protoAction) {
        }

        /// <summary>
        /// Subscribing to chunks gets no reply here, because LoadChunks sends the chunks on join
        /// and respawn.
        /// </summary>
        protected virtual void OnSubscribeChunks(ProtoAction protoAction) {
        }

        /// <summary>
        /// Reports the player killed by suicide with damage 0; PlayerController.Health is not
        /// changed here.
        /// </summary>
        protected virtual void OnSuicide(ProtoAction protoAction) {

            ProcessEventService.ProcessEntityDamagedEvent(PlayerController.Id, 0, true, pDamageType.suicide);
        }

        /// <summary>
        /// Unsubscribing gets no reply here; a subclass may override this.
        /// </summary>
        protected virtual void OnUnsubscribeChunks(ProtoAction protoAction) {
        }

        /// <summary>
        /// Raises Respawn only when it has subscribers; after Release it has none.
        /// </summary>
        private void OnRespawn() {

            Respawn?.Invoke();
        }
    }
}
