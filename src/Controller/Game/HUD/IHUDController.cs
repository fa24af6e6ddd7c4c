/*
 * Declares a HUD interface hierarchy with one base HUD and five variants. The base HUD covers
 * chat, hotbar, store, inventory, help and position display. The creative HUD adds chunk renting
 * and teleporting, and the survival HUD adds vital stats, armor, crafting and tile-entity windows.
 * The tutorial HUD builds on survival with blinking and blocking, and the standalone variants add
 * sneak indicators and list windows. User actions leave each controller through events, while
 * callers push state in through Set, Update and Show calls.
 */
using System;
using Planet.Enums.View;
using Planet.Tools.Map;
using Planet.View.Shared.ToolButton;
using Uniject.Interface;
using Planet.View.Game.HUD.MediaShare;
using Planet.Model.Inventory;
using UnityEngine;
using Planet.Enums;
using protocol;
using System.Collections.Generic;

namespace Planet.Controller.Game.HUD
{
    /// <summary>
    /// The base contract shared by every HUD variant here. It mixes outbound events (chat sent,
    /// respawn, quit, tool button clicks, teleport to player) with inbound display calls.
    /// </summary>
    public interface IHUDController : IReleasable
    {
        /// <summary>
        /// HotbarSize is read-only, while CurrentChunkPosition also has a setter so the chunk
        /// position can be pushed in from outside.
        /// </summary>
        int HotbarSize { get; }
        Vector2i CurrentChunkPosition { get; set; }

        event Action<string> ChatMessageSent;
        event Action<bool> MainViewsStateChanged;
        event Action PlayerRespawn;
        event Action QuitMenuItemPressed;

        event Action<bool> StateChanged;

        event Action<MediaShareAction> MediaShareActionPerformed;
        event Action<IToolButton, bool> ToolButtonClicked;
        event Action Ready;
        event Action<bool> UserInputStateChanged;
        event Action<long> TeleportToPlayer;

        event Action<Planet.Enums.View.OptionsItemType> OptionsWindowClosed;

        /// <summary>
        /// The author is a protocol pPlayer; lang is optional and defaults to null, and the sprite
        /// defaults to none.
        /// </summary>
        void AddChatMessage(ChatMessageType messageType, pPlayer author, string name, string message, MessageSpriteType messageSpriteType = MessageSpriteType.None, string lang = null);
        /// <summary>
        /// When no type is passed, system messages use SystemMessagesType.Warning.
        /// </summary>
        void AddSystemMessage(string message, SystemMessagesType messagesType = SystemMessagesType.Warning, MessageSpriteType messageSpriteType = MessageSpriteType.None);
        void ClearChatMessages();
        void Close();
        void EnableRecordingVideo();
        void Initialize(IInventoryPlayer inventory);
        void ProcessEscapePressed(bool value);
        void ProcessEscapePressed();
        void ResetVideoRecording();
        void ScrollChat(float value);
        void SelectHotbarItem(KeyCode keyCode);
        void DeselectAllHotbarButtons();
        void SetChatMessageWindowState();
        void Show(bool initialize = false);
        void ShowChatWindow();
        void ShowControlsHelp();
        void ShowInventory();
        void ShowServerMessage(string message);
        void ShowStore();
        void ToggleControlsHelp();
        void ToggleStore();

        void UpdateHotBar();
        /// <summary>
        /// The parameterless overload takes no slot, while this one targets a single slot, with
        /// isSelect defaulting to true.
        /// </summary>
        void UpdateHotBar(int slot, bool isSelect = true);

        event Action RequestPlayersList;

        /// <summary>
        /// Takes yaw, central map chunk, current chunk, local position and rent status together in
        /// one call.
        /// </summary>
        void UpdatePositionInfo(float yaw, Vector2i centralMapChunkPosition, Vector2i chunkPosition, Vector3i localPosition, ChunkRentStatus chunkRentStatus);

        void UpdatePlayers(List<pPlayer> enemyList);
    }

    /// <summary>
    /// The creative-mode HUD adds chunk rent, sharing, highlighting and teleport-to-chunk or spawn
    /// events to the base HUD.
    /// </summary>
    public interface ICreativeHUDController : IHUDController
    {
        event Action<bool> ChunkSharingOptionChanged;
        event Action<bool> HighlightChunkClicked;
        event Action<List<Vector2i>> RemoveChunkRent;
        event Action RentChunkClosed;
        event Action RentChunkDisplayed;
        event Action<int, List<Vector2i>, bool> RentChunksClicked;
        event Action<Vector2i, string> RentedChunkTitleChanged;
        event Action<Vector2i> TeleportToChunk;
        event Action TeleportToSpawn;

        bool ChunkRentEnabled { get; set; }

        void DeselectHotbarButton(IToolButton button);
        void EnableManualHighlighting(bool enable);
        void ProcessRentChunkSucceededEvent();
        void RefreshChunkRentability(Planet.Model.Map.IChunk chunk);
        void RefreshRentChunkWindow(Vector2i centralChunk);
        void SetMapSupport(bool supported);
        void ShowRentChunkWindow(bool restoreSelectedChunks = false, List<Planet.Model.Map.IChunk> selectedChunks = null);
        void UpdateMyChunksDropDown(RentedChunksHighlightStatus rentedChunksHighlightStatus);
        /// <summary>
        /// rentStatus defaults to AvailableForRent, the same default and signature as
        /// ITTLController.UpdateTTLInfo.
        /// </summary>
        void UpdateTTLInfo(string ttl, ChunkRentStatus rentStatus = ChunkRentStatus.AvailableForRent);
    }

    /// <summary>
    /// The survival-mode HUD adds health, hunger, oxygen, armor and absorption displays, battle
    /// mode and status effects. It also adds inventory, crafting, store and tile-entity windows.
    /// </summary>
    public interface ISurvivalHUDController : IHUDController
    {
        event Action<IToolButton> ArmorChanged;
        event Action<Planet.Model.Map.Item.ItemStack, int> DropItem;
        event Action<Planet.Model.Entity.TileEntity.ITileEntity, Planet.Model.Map.Item.ItemStack, int, bool, int> TileEntitySlotClicked;
        event Action ToolboxWindowClosed;

        /// <summary>
        /// Exposes the survival background block controller through the HUD.
        /// </summary>
        Planet.Controller.Game.Survival.IBackgroundBlockController BackgroundBlockController { get; }
        void ClearSystemMessages();
        void CloseInventory();
        void EnableCross(bool value);
        void EnablePlayerRendererInArmorWindow(bool activate);
        void PlayHungerStatsAnimation();
        void PlayLivesStatsAnimation();
        void SetAbsorption(int absorption);
        void SetArmor(int armor);
        void SetBattleMode(bool inBattle, long tillClick);
        /// <summary>
        /// Health and hunger both take an isPoisoned flag defaulting to false, like
        /// IPoisonableStatsController.SetValue.
        /// </summary>
        void SetHealth(int health, bool isPoisoned = false);
        void SetHunger(int hunger, bool isPoisoned = false);
        void SetOxygen(int oxygen);
        void ShowOxygenStats(bool isShow);
        void ShowTileEntityWindow(Planet.Model.Entity.TileEntity.ITileEntity tileEntity);
        void ShowWorkbenchWindow();
        void UpdateCraftWindow(bool enableCraftButton = false);
        void UpdateStatusEffect(List<Planet.Model.StatusEffects.StatusEffect> list);
        void UpdateStoreWindow();
        void UpdateTileEntityView(Planet.Model.Entity.TileEntity.ITileEntity tileEntity);
        void UpdateWeaponInArmorWindow();
    }

    /// <summary>
    /// The tutorial HUD extends the survival HUD with guidance: blinking HUD parts, blocking
    /// windows or the whole HUD, goal messages, a current recipe id and a skip button.
    /// </summary>
    public interface ITutorialHUDController : ISurvivalHUDController
    {
        event Action SkipTutorialClicked;

        bool IsToolboxShowing { get; }
        void BlinkCraftButton();
        void BlinkInventory();
        void BlinkWorkbenchSlot(int index, bool selected);
        void BlockCraftWindowShow(bool value);
        /// <summary>
        /// BlockHUD pairs with UnblockHUD, and ShowHudBlinking pairs with HideHudBlinking.
        /// </summary>
        void BlockHUD();
        void BlockInventoryShow(bool value);
        void DisposeAllOutline();
        void HideHudBlinking();
        void Reset();
        void SetCurrentRecipeId(int itemid);
        void ShowGoalComplete();
        void ShowGoalDescription(string description);
        void ShowHudBlinking();
        void StopBlinking();
        void StopBlinkingInventory();
        void UnblockHUD();
        void ProcessF3ButtonPressed();
        void BlinkJoystick();
        void BlinkJumpButtons();
        void BlinkSneakButton();
        void InitializeSkipButton();
    }

    /// <summary>
    /// The standalone tutorial HUD adds only a sneak indicator toggle.
    /// </summary>
    public interface IStandaloneTutorialHUDController : ITutorialHUDController
    {
        void ToggleSneakIndicator(bool isSneak);
    }

    /// <summary>
    /// The standalone survival HUD adds players-list and friends-list toggles plus the same sneak
    /// indicator toggle.
    /// </summary>
    public interface IStandaloneSurvivalHUDController : ISurvivalHUDController
    {
        void TogglePlayersListWindow();
        void ToggleFriendsListWindow();
        void ToggleSneakIndicator(bool isSneak);
    }
}
