/*
 * Records, for a Ninject kernel, which concrete class serves each interface the game requests:
 * models, entities, mobs, views, controllers, services, mesh builders and factories. Load creates
 * no game objects. It only stores bindings, which the kernel uses later when something asks for a
 * service. Most screens, controllers and services are bound as kernel-wide singletons. Entities,
 * mobs, particles, list items and similar objects have no scope, so each request builds a fresh
 * one. Where one interface has several implementations, the choice comes from a GameType or
 * GameMode enum name passed as the binding name, from an ancestor binding's name, or from the
 * class being injected into.
 */
using Ninject;
using Ninject.Modules;
using UnityEngine;
using Uniject.Impl;
using Planet.Ads;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Game.Toolbox.InventoryWindowView;
using Planet.Model.Atlas;
using Planet.Model.Audio;
using Planet.Model.Craft;
using Planet.Model.Entity;
using Planet.Model.Entity.TileEntity;
using Planet.Model.Environment;
using Planet.Model.Inventory;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Item;
using Planet.Model.Network.Protobuf;
using Planet.Model.Network.Protobuf.Action;
using Planet.Model.Options;
using Planet.Model.Particles;
using Planet.Model.RentChunk;
using Planet.Model.Singleplayer.Map;
using Planet.Model.View;
using Planet.Model.View.Friendship;
using Planet.Model.View.Game.Toolbox.CraftWindow;
using Planet.Model.View.OwnedRooms;
using Planet.Model.View.Windows;
using Planet.Controller;
using Planet.Controller.Account;
using Planet.Controller.Audio;
using Planet.Controller.Entity;
using Planet.Controller.Environment;
using Planet.Controller.Friendship;
using Planet.Controller.Game;
using Planet.Controller.Game.DebugPanel;
using Planet.Controller.Game.GameMenu;
using Planet.Controller.Game.HUD;
using Planet.Controller.Game.HUD.ChatMessagesWindow;
using Planet.Controller.Game.HUD.FilterChatWindow;
using Planet.Controller.Game.HUD.FPS;
using Planet.Controller.Game.HUD.MediaShare;
using Planet.Controller.Game.HUD.MicsStats;
using Planet.Controller.Game.HUD.Nickname;
using Planet.Controller.Game.HUD.Notifications;
using Planet.Controller.Game.HUD.PositionInfo;
using Planet.Controller.Game.HUD.Stats.ArmorStats;
using Planet.Controller.Game.HUD.Stats.HungerStats;
using Planet.Controller.Game.HUD.Stats.LivesStats;
using Planet.Controller.Game.HUD.Stats.OxygenStats;
using Planet.Controller.Game.HUD.StatusEffects;
using Planet.Controller.Game.HUD.SystemMessagesWindow;
using Planet.Controller.Game.HUD.TopButtons;
using Planet.Controller.Game.HUD.TTL;
using Planet.Controller.Game.RentChunk;
using Planet.Controller.Game.Survival;
using Planet.Controller.Game.Toolbox;
using Planet.Controller.Game.Toolbox.ArmorWindow;
using Planet.Controller.Game.Toolbox.BrewingWindow;
using Planet.Controller.Game.Toolbox.ChestWindow;
using Planet.Controller.Game.Toolbox.CraftWindow;
using Planet.Controller.Game.Toolbox.FurnaceWindow;
using Planet.Controller.Game.Toolbox.Hotbar;
using Planet.Controller.Game.Toolbox.InventoryWindow;
using Planet.Controller.Game.Toolbox.InventoryWindow.CreativeInventoryWindow;
using Planet.Controller.Game.Toolbox.InventoryWindow.TutorialInventoryWindow;
using Planet.Controller.Game.Toolbox.PrivateChestWindow;
using Planet.Controller.Game.Toolbox.StatusEffectWindow;
using Planet.Controller.Game.Toolbox.SurvivalInventoryWindow.SurvivalInventoryWindow;
using Planet.Controller.Game.Windows.ListWindows.PlayersList;
using Planet.Controller.Game.Windows.ListWindows.RentedChunksListWindow;
using Planet.Controller.Game.Windows.MapWindow;
using Planet.Controller.Game.Windows.UserInfoWindow;
using Planet.Controller.GenderAgeSelection;
using Planet.Controller.Inventory;
using Planet.Controller.MainMenu.SinglePlayer;
using Planet.Controller.MainMenu.Tips;
using Planet.Controller.MainMenu.UpdateWindow;
using Planet.Controller.Map;
using Planet.Controller.MultipleInputWindow;
using Planet.Controller.Network;
using Planet.Controller.OnlineHelp;
using Planet.Controller.OwnedRooms;
using Planet.Controller.ProgressBar;
using Planet.Controller.SFX;
using Planet.Controller.Shared.AdsTools;
using Planet.Controller.Shared.ControlsHelp;
using Planet.Controller.Shared.Options;
using Planet.Controller.Shared.RandomButton;
using Planet.Controller.Shared.Spinner;
using Planet.Controller.Shared.TopNotification;
using Planet.Controller.Shared.Windows.ChatInputWindow;
using Planet.Controller.Shared.Windows.DailyBonusWindow;
using Planet.Controller.Shared.Windows.DialogCheckboxWindow;
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Controller.Shared.Windows.InputWindow;
using Planet.Controller.Shared.Windows.MessageWindow;
using Planet.Controller.Shared.Windows.RateUsWindow;
using Planet.Controller.Shared.Windows.ReportProblemWindow;
using Planet.Controller.Shared.Windows.ScreenshotWindow;
using Planet.Controller.Shared.Windows.SliderWindow;
using Planet.Controller.Shared.Windows.ThreeButtonsDialogWindow;
using Planet.Controller.Store;
using Planet.Controller.Store.BuyStoreItemWindow;
using Planet.Controller.Store.BuyStoreItemWindow.BuyQuantitativeStoreItemWindow;
using Planet.Controller.Store.SkinList;
using Planet.Scripts.Controller;
using Planet.Service;
using Planet.Service.Audio;
using Planet.Service.ChunkContent;
using Planet.Service.Configuration;
using Planet.Service.CrashWatcher;
using Planet.Service.EntityPool;
using Planet.Service.Environment;
using Planet.Service.Facebook;
using Planet.Service.Friendship;
using Planet.Service.LicenseVerification;
using Planet.Service.Localization;
using Planet.Service.Mail;
using Planet.Service.Map;
using Planet.Service.MediaShare;
using Planet.Service.MediaShare.ScreenshotMakerWindowView;
using Planet.Service.ModalWindowsService;
using Planet.Service.Network;
using Planet.Service.Notification;
using Planet.Service.Options;
using Planet.Service.ParticleGenerator;
using Planet.Service.Rate;
using Planet.Service.RentChunk;
using Planet.Service.Rewards;
using Planet.Service.Skin;
using Planet.Service.Store;
using Planet.Service.Survival;
using Planet.Service.Tools;
using Planet.Service.TopNotification;
using Planet.Service.Tutorial;
using Planet.Service.UserInput;
using Planet.Tools;
using Planet.Tools.CoroutineExecutor;
using Planet.Tools.Pool;
using Planet.View;
using Planet.View.AccountView;
using Planet.View.Audio;
using Planet.View.Background;
using Planet.View.Entity;
using Planet.View.Entity.Mobs;
using Planet.View.Environment;
using Planet.View.Factory;
using Planet.View.Factory.CraftListItemFactory;
using Planet.View.Factory.FriendshipChatItemFactory;
using Planet.View.Factory.FriendshipListItemFactory;
using Planet.View.Factory.IconListItemFactory;
using Planet.View.Friendship;
using Planet.View.Friendship.FriendshipChatItem;
using Planet.View.Friendship.FriendshipChatItemsList;
using Planet.View.Friendship.FriendshipItemsList;
using Planet.View.FriendshipListItem.Friendship;
using Planet.View.Game;
using Planet.View.Game.DebugPanelView;
using Planet.View.Game.GameMenu;
using Planet.View.Game.HotbarView;
using Planet.View.Game.HUD.Controls;
using Planet.View.Game.HUD.FPS;
using Planet.View.Game.HUD.MediaShare;
using Planet.View.Game.HUD.Nickname;
using Planet.View.Game.HUD.Notifications;
using Planet.View.Game.HUD.OnScreenMessagesWindow.ChatMessagesWindow;
using Planet.View.Game.HUD.OnScreenMessagesWindow.SystemMessagesWindowView;
using Planet.View.Game.HUD.Position;
using Planet.View.Game.HUD.Stats.ArmorStats;
using Planet.View.Game.HUD.Stats.HungerStats;
using Planet.View.Game.HUD.Stats.LivesStats;
using Planet.View.Game.HUD.Stats.OxygenStats;
using Planet.View.Game.HUD.StatusEffects;
using Planet.View.Game.HUD.TopButtons;
using Planet.View.Game.HUD.TTL;
using Planet.View.Game.MiscStats;
using Planet.View.Game.Shared.ListItem;
using Planet.View.Game.Shared.ListItem.IconListItem;
using Planet.View.Game.SpawnZoneHighlighter;
using Planet.View.Game.Survival;
using Planet.View.Game.Toolbox;
using Planet.View.Game.Toolbox.ArmorWindow;
using Planet.View.Game.Toolbox.BrewingWindow;
using Planet.View.Game.Toolbox.ChestWindow;
using Planet.View.Game.Toolbox.CraftWindow;
using Planet.View.Game.Toolbox.CraftWindow.Components.CraftListItem;
using Planet.View.Game.Toolbox.FurnaceWindow;
using Planet.View.Game.Toolbox.PrivateChestWindow;
using Planet.View.Game.Toolbox.StatusEffectsWindow;
using Planet.View.Game.Toolbox.StatusEffectsWindow.Components;
using Planet.View.Game.Toolbox.SurvivalInventoryWindowView;
using Planet.View.Game.Windows.FilterChatWindow;
using Planet.View.Game.Windows.ListWindows.ItemsList;
using Planet.View.Game.Windows.ListWindows.PlayersListWindowView;
using Planet.View.Game.Windows.ListWindows.RentedChunksListWindow.ChunkListItem;
using Planet.View.Game.Windows.MapViewWindow;
using Planet.View.Game.Windows.RentedChunksListWindow;
using Planet.View.Game.Windows.TeleportToPlayerWindow;
using Planet.View.GenderAgeSelection;
using Planet.View.MainMenu.ControlsHelpView;
using Planet.View.MainMenu.MainMenuView;
using Planet.View.MainMenu.MapSelect.MapSelectListItem;
using Planet.View.MainMenu.OnlineHelpView;
using Planet.View.MainMenu.SinglePlayer;
using Planet.View.MainMenu.Singleplayer.SavedGameListItem;
using Planet.View.MainMenu.Tips;
using Planet.View.MainMenu.UpdateWindow;
using Planet.View.Map;
using Planet.View.OwnedRooms;
using Planet.View.Particle;
using Planet.View.ProgressBar;
using Planet.View.RentChunkView;
using Planet.View.SFX;
using Planet.View.Shared.AdsTools;
using Planet.View.Shared.BlockingCollider;
using Planet.View.Shared.DropDown.DropDownItem;
using Planet.View.Shared.MiscStatsItem;
using Planet.View.Shared.OnScreenMessage;
using Planet.View.Shared.Options;
using Planet.View.Shared.Outline;
using Planet.View.Shared.RandomButton;
using Planet.View.Shared.SpinnerView;
using Planet.View.Shared.StatusEffectItem;
using Planet.View.Shared.ToolButton;
using Planet.View.Shared.TopNotification;
using Planet.View.Shared.Windows.ChatInputWindow;
using Planet.View.Shared.Windows.DailyBonus;
using Planet.View.Shared.Windows.DialogCheckboxWindow;
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.Shared.Windows.InputWindow;
using Planet.View.Shared.Windows.MessageWindow;
using Planet.View.Shared.Windows.MultipleInputWindow;
using Planet.View.Shared.Windows.RateUsWindowView;
using Planet.View.Shared.Windows.ReportProblemView;
using Planet.View.Shared.Windows.ScreenshotWindow;
using Planet.View.Shared.Windows.SliderWindow;
using Planet.View.Shared.Windows.ThreeButtonDialogWindow;
using Planet.View.Store;
using Planet.View.Store.BuyStoreItemWindow;
using Planet.View.Store.BuyStoreItemWindow.BuyQuantitativeStoreItemWindow;
using Planet.View.Store.RewardItem;
using Planet.View.Store.SkinList;
using Planet.View.Store.SkinList.SkinListDropDown.SkinListDropDownItem;
using Planet.View.Store.SkinList.SkinListItem;
using Planet.View.Store.StoreItem;
using Planet.View.UIRootInheritor;

namespace Planet {
    /// <summary>
    /// Every binding here maps an interface to the class a requester receives, so swapping an
    /// implementation means changing its entry in this module.
    /// </summary>
    public class PlanetModule : NinjectModule {
        /// <summary>
        /// Ninject calls this when the module is loaded into a kernel. Where several entries exist
        /// for one interface, the kernel filters them by the requested name and by each entry's
        /// When condition. A matching conditional entry is preferred over an unconditional one for
        /// the same interface.
        /// </summary>
        public override void Load ()
        {
            // No scope is set, so every request builds a new owned-rooms list view-model. The two
            // friendship list view-models below are singletons instead and are shared by everyone
            // who resolves them.
            Bind<IOwnedRoomsItemsListViewModel> ().To<OwnedRoomListWindowViewModel> ();
            Bind<IFriendshipItemsListViewModel> ().To<FriendshipItemsListViewModel> ().InSingletonScope ();
            Bind<IFriendshipChatListViewModel> ().To<FriendshipChatListViewModel> ().InSingletonScope ();
            // The protobuf event parser and factory are singletons, so one instance of each serves
            // every consumer in the kernel.
            Bind<IProtoEventParser> ().To<ProtoEventParser> ().InSingletonScope ();
            Bind<IProtoEventFactory> ().To<ProtoEventFactory> ().InSingletonScope ();
            // There is a single Options object per kernel. The IEditableOptions entry below hands
            // out this same object rather than making another.
            Bind<IOptions> ().To<Model.Options.Options> ().InSingletonScope ();
            // Resolves the IOptions singleton and casts it, so readers and editors of options work
            // on one object and edits show through IOptions. The cast requires the class bound to
            // IOptions to also implement IEditableOptions, or this resolution throws
            // InvalidCastException. This entry has no scope of its own, but it always returns the
            // singleton, so every request yields the same instance.
            Bind<IEditableOptions> ().ToMethod (c => (IEditableOptions)c.Kernel.Get<IOptions> ());
            // The block, decorator and item sets and the atlas resources are each one shared
            // registry per kernel.
            Bind<IBlockSet> ().To<BlockSet> ().InSingletonScope ();
            Bind<IBlockDecoratorSet> ().To<BlockDecoratorSet> ().InSingletonScope ();
            Bind<IItemSet> ().To<ItemSet> ().InSingletonScope ();
            Bind<IAtlasResources> ().To<AtlasResources> ().InSingletonScope ();
            Bind<IInitializableSetupProtocolSettings> ().To<SetupProtocolSettings> ().InSingletonScope();
            // Two updaters share one interface and are told apart by GameMode name: the
            // Singleplayer name gives the singleplayer updater and the Multiplayer name gives the
            // other. The key is the enum member's ToString text, so renaming a GameMode member
            // changes the name callers must request.
            Bind<ISetupProtocolSettingsUpdater> ().To<SingleplayerSetupProtocolSettingsUpdater> ().InSingletonScope ().Named (GameMode.Singleplayer.ToString ());
            Bind<ISetupProtocolSettingsUpdater> ().To<SetupProtocolSettingsUpdater> ().InSingletonScope ().Named (GameMode.Multiplayer.ToString ());
            // The account, player and map models are singletons, so every consumer sees the same
            // account, player and map state.
            Bind<IAccount> ().To<Account> ().InSingletonScope ();
            Bind<IPlayer> ().To<Player> ().InSingletonScope ();
            Bind<IMap> ().To<Map> ().InSingletonScope ();
            // Chunk content and mesh data have no scope. Each request creates a separate instance,
            // so two chunks never receive the same object from the container.
            Bind<IChunkContent> ().To<ChunkContent> ();
            Bind<IMeshData> ().To<MeshData> ();
            // The renderer is shared, while the entity and projectile models that follow are
            // transient, one object per resolution.
            Bind<IRender> ().To<Render> ().InSingletonScope ();
            // From here through the projectile entries, each resolution creates a new model, so
            // every spawned entity has its own state.
            Bind<IEntity> ().To<Entity> ();
            Bind<IEnemy> ().To<Enemy> ();
            // The creative and survival inventories are separate singletons, each holding one
            // inventory for the whole kernel.
            Bind<IInventoryCreative> ().To<InventoryCreative> ().InSingletonScope ();
            Bind<IInventorySurvival> ().To<InventorySurvival> ().InSingletonScope ();
            Bind<IAudio> ().To<Audio> ().InSingletonScope ();
            Bind<IDroppableItem> ().To<DroppableItem> ();
            Bind<IArrowEntity> ().To<ArrowEntity> ();
            Bind<IFishingHookEntity> ().To<FishingHookEntity> ();
            Bind<ILightningEntity> ().To<LightningEntity> ();
            Bind<ITNTItem> ().To<TNTItem> ();
            Bind<IFallingBlockEntity> ().To<FallingBlockEntity> ();
            Bind<ISplashEntity> ().To<SplashEntity> ();
            Bind<ISnowballEntity> ().To<SnowballEntity> ();
            Bind<IEggEntity> ().To<EggEntity> ();
            Bind<IGhastFireballEntity> ().To<GhastFireballEntity> ();
            Bind<IUnknownProjectileEntity> ().To<UnknownProjectileEntity> ();
            // The craft recipes list and craft button view-models are transient, so each craft
            // window view that asks gets its own.
            Bind<ICraftRecipesListViewModel> ().To<CraftRecipesListViewModel> ();
            Bind<ICraftButtonViewModel> ().To<CraftButtonViewModel> ();
            // The furnace, brewing stand, chest and private chest tile-entity models are
            // singletons. That gives exactly one object of each kind per kernel, shared by all
            // code that resolves it.
            Bind<IFurnaceTileEntity>().To<FurnaceTileEntity>().InSingletonScope();
            Bind<IBrewingTileEntity>().To<BrewingTileEntity>().InSingletonScope();
            Bind<IChestTileEntity>().To<ChestTileEntity>().InSingletonScope();
            Bind<IPrivateChestTileEntity>().To<PrivateChestTileEntity>().InSingletonScope();
            Bind<IRentChunkModel>().To<RentChunkModel>().InSingletonScope();
            // The view stack and modal view stack are singletons, so every screen that pushes or
            // pops works on the same two stacks.
            Bind<IViewStack>().To<ViewStack>().InSingletonScope();
            Bind<IModalViewStack>().To<ModalViewStack>().InSingletonScope();
            Bind<IMultipleInputWindowViewModel> ().To<MultipleInputWindowViewModel> ().InSingletonScope ();
            // Movement components for projectiles and the fishing hook are transient, one per
            // entity that resolves them.
            Bind<IMovingProjectileEntityComponent>().To<MovingProjectileEntityComponent>();
            Bind<IMovingFishingHookComponent>().To<MovingFishingHookComponent>();
            // Every mob model from here through the iron golem has no scope, so each spawned mob
            // gets its own object. Young variants have interfaces and classes of their own,
            // separate from the adults.
            Bind<IWolfMob>().To<WolfMob>();
            Bind<IWolflingMob>().To<WolflingMob>();
            Bind<ICowMob>().To<CowMob>();
            Bind<ISheepMob>().To<SheepMob>();
            Bind<ISpiderMob>().To<SpiderMob>();
            Bind<IPigMob>().To<PigMob>();
            Bind<ISkeletonMob>().To<SkeletonMob>();
            Bind<IZombieMob>().To<ZombieMob>();
            Bind<IEndermanMob>().To<EndermanMob>();
            Bind<IOcelotMob>().To<OcelotMob>();
            Bind<ICreeperMob>().To<CreeperMob>();
            Bind<IChickenMob>().To<ChickenMob>();
            Bind<ISlimeMob>().To<SlimeMob>();
            Bind<IRabbitMob>().To<RabbitMob>();
            Bind<IWitchMob>().To<WitchMob>();
            Bind<ILambMob>().To<LambMob>();
            Bind<ICalfMob>().To<CalfMob>();
            Bind<IChickMob>().To<ChickMob>();
            Bind<IZombieBabyMob>().To<ZombieBabyMob>();
            Bind<IPigletMob>().To<PigletMob>();
            Bind<IRabbitChildMob>().To<RabbitChildMob>();
            Bind<IOcelotKittenMob>().To<OcelotKittenMob>();
            // UnknownMob is bound like the named mobs: transient, one instance per request.
            Bind<IUnknownMob>().To<UnknownMob>();
            Bind<IZombiePigmanMob>().To<ZombiePigmanMob>();
            Bind<IZombiePigmanBabyMob>().To<ZombiePigmanBabyMob>();
            Bind<ISilverfishMob>().To<SilverfishMob>();
            Bind<IGhastMob>().To<GhastMob>();
            Bind<IIronGolemMob>().To<IronGolemMob>();
            // The players, chunks, friendship and friendship chat item lists are transient, built
            // anew whenever a view asks for one.
            Bind<IPlayersListItemsList> ().To<PlayersListItemsList> ();
            Bind<IChunksListItemsList> ().To<ChunksListItemsList> ();
            Bind<IFriendshipItemsList> ().To<FriendshipItemsList> ();
            Bind<IFriendshipChatItemsList> ().To<FriendshipChatItemsList> ();
            // This is an open generic binding. A request for IOwnedRoomsItemsList of some T is
            // served by OwnedRoomsItemsList of the same T, so asking for IOwnedRoomsItemsList<X>
            // yields OwnedRoomsItemsList<X>.
            Bind (typeof(IOwnedRoomsItemsList<>)).To (typeof(OwnedRoomsItemsList<>));
            // The spinner model is transient while its view on the next line is a singleton, so
            // several spinner models can exist beside one spinner view.
            Bind<ISpinner> ().To<Spinner> ();
            Bind<ISpinnerView>().To<SpinnerView>().InSingletonScope();
            Bind<IBackgroundView>().To<BackgroundView>().InSingletonScope();
            Bind<IMainMenuView>().To<MainMenuView>().InSingletonScope();
            Bind<IAccountView>().To<AccountView>().InSingletonScope();
            // The player entity is a singleton, so the one local player is shared by all views and
            // controllers that resolve it.
            Bind<IPlayerEntity>().To<PlayerEntity>().InSingletonScope();
            // Two player views share one interface and are selected by PlayerViewMode name,
            // first-person or third-person. Each is a singleton, so requesting the same mode name
            // again returns the same instance.
            Bind<IPlayerView>().To<FPPlayerView> ().InSingletonScope ()
                    .Named (PlayerViewMode.FirstPersonMode.ToString ());
            Bind<IPlayerView>().To<TPPlayerView> ().InSingletonScope ()
                    .Named (PlayerViewMode.ThirdPersonMode.ToString ());
            // The animation view depends on who receives it: FPPlayerView gets FpAnimationView and
            // TPPlayerView gets TpAnimationView. No unconditional IAnimationView entry exists, so
            // any other requester matches neither entry.
            Bind<IAnimationView>().To<FpAnimationView>().WhenInjectedInto<FPPlayerView>().InSingletonScope();
            Bind<IAnimationView>().To<TpAnimationView>().WhenInjectedInto<TPPlayerView>().InSingletonScope();
            // The camera view follows the same rule as the animation view. The first-person player
            // view receives FPCameraView and the third-person one receives TPCameraView.
            Bind<IPlayerCameraView>().To<FPCameraView>().WhenInjectedInto<FPPlayerView>().InSingletonScope();
            Bind<IPlayerCameraView>().To<TPCameraView>().WhenInjectedInto<TPPlayerView>().InSingletonScope();
            // The hand is a shared singleton. The player body on the next line has no scope, so
            // each resolution makes a new GamePlayerBody.
            Bind<IPlayerHand>().To<PlayerHand>().InSingletonScope();
            Bind <IPlayerBody>().To<GamePlayerBody>();
            // Enemy views and mob entity views each receive a BlobShadowView through their own
            // conditional entry. Any other requester matches neither condition and falls to the
            // unconditional NoShadowView entry.
            Bind<IShadowView>().To<BlobShadowView>().WhenInjectedInto<EnemyView>().InSingletonScope();
            Bind<IShadowView>().To<BlobShadowView>().WhenInjectedInto<MobEntityView>().InSingletonScope();
            Bind<IShadowView>().To<NoShadowView>().InSingletonScope();
            // WaterPush is transient, while player move and death handling are singletons tied to
            // the one local player.
            Bind<IWaterPush>().To<WaterPush> ();
            Bind<IPlayerMove>().To<PlayerMove>().InSingletonScope();
            Bind<IPlayerDeath>().To<PlayerDeath>().InSingletonScope();
            Bind<IOnlineHelpView>().To<OnlineHelpView>().InSingletonScope();
            Bind<IOptionsView>().To<OptionsView>().InSingletonScope();
            Bind<ITipsView>().To<TipsView>().InSingletonScope();
            Bind<IControlsHelpView>().To<ControlsHelpView>().InSingletonScope();
            Bind<ISingleplayerView>().To<SingleplayerView>().InSingletonScope();
            // Saved game list items are transient, one per row. The update window view on the next
            // line is also transient, unlike most other views here.
            Bind<ISavedGameListItem> ().To<SavedGameListItem> ();
            Bind<IUpdateWindowView>().To<UpdateWindowView>();
            // The touch control layout follows the GameType name of an ancestor binding in the
            // request chain. Creative and SingleplayerCreative get creative controls; Survival,
            // Tutorial and SingleplayerSurvival get survival controls. No unconditional entry
            // exists, so IControlsView resolves only inside a chain rooted at one of these five
            // names.
            Bind<IControlsView>().To<CreativeTouchControlsView> ().WhenAnyAnchestorNamed (GameType.Creative.ToString ()).InSingletonScope();
            Bind<IControlsView>().To<SurvivalTouchControlsView> ().WhenAnyAnchestorNamed (GameType.Survival.ToString ()).InSingletonScope();
            Bind<IControlsView>().To<SurvivalTouchControlsView> ().WhenAnyAnchestorNamed (GameType.Tutorial.ToString ()).InSingletonScope();
            Bind<IControlsView>().To<SurvivalTouchControlsView> ().WhenAnyAnchestorNamed (GameType.SingleplayerSurvival.ToString ()).InSingletonScope();
            Bind<IControlsView>().To<CreativeTouchControlsView> ().WhenAnyAnchestorNamed (GameType.SingleplayerCreative.ToString ()).InSingletonScope();
            // The joystick and progress bar view are singletons.
            Bind<IJoystick>().To<Joystick>().InSingletonScope();
            Bind<IProgressBarView>().To<ProgressBarView>().InSingletonScope();
            // Each game type has its own game menu view interface, so these need no names or
            // conditions. Each resolves directly to one singleton.
            Bind<ICreativeGameMenuView>().To<CreativeGameMenuView>().InSingletonScope();
            Bind<ISurvivalGameMenuView>().To<SurvivalGameMenuView>().InSingletonScope();
            Bind<ITutorialGameMenuView>().To<TutorialGameMenuView>().InSingletonScope();
            Bind<ISingleplayerSurvivalGameMenuView>().To<SingleplayerSurvivalGameMenuView>().InSingletonScope();
            Bind<ISingleplayerCreativeGameMenuView>().To<SingleplayerCreativeGameMenuView>().InSingletonScope();
            // Position info, TTL and top-button views are split by interface per game type, so
            // each request has exactly one candidate.
            Bind<ICreativePositionInfoView>().To<CreativePositionInfoView>().InSingletonScope();
            Bind<ISurvivalPositionInfoView>().To<SurvivalPositionInfoView>().InSingletonScope();
            Bind<ITTLView>().To<TTLView>().InSingletonScope();
            Bind<ICreativeTopButtonsView>().To<CreativeTopButtonsView>().InSingletonScope();
            Bind<ISurvivalTopButtonsView>().To<SurvivalTopButtonsView>().InSingletonScope();
            Bind<ITutorialTopButtonsView>().To<TutorialTopButtonsView>().InSingletonScope();
            Bind<ISingleplayerSurvivalTopButtonsView>().To<SingleplayerSurvivalTopButtonsView>().InSingletonScope();
            Bind<ISingleplayerCreativeTopButtonsView>().To<SingleplayerCreativeTopButtonsView>().InSingletonScope();
            // The map window and players list window views are single instances shared by their
            // controllers.
            Bind<IMapWindowView>().To<MapWindowView>().InSingletonScope();
            Bind<IPlayersListWindowView>().To<PlayersListWindowView>().InSingletonScope ();
            // The user info window view has only Creative and Survival entries, each chosen by an
            // ancestor name. A chain rooted at any other GameType name matches neither, and this
            // module has no fallback for it.
            Bind<IUserInfoWindowView>().To<UserInfoWindowView>().WhenAnyAnchestorNamed(GameType.Creative.ToString()).InSingletonScope();
            Bind<IUserInfoWindowView>().To<SurvivalUserInfoWindowView>().WhenAnyAnchestorNamed(GameType.Survival.ToString()).InSingletonScope();
            // The chat and system message windows and the debug panel are singletons.
            Bind<IChatMessagesWindowView>().To<ChatMessagesWindowView>().InSingletonScope();
            Bind<ISystemMessagesWindowView>().To<SystemMessagesWindowView>().InSingletonScope();
            Bind<IDebugPanelView>().To<DebugPanelView>().InSingletonScope();
            // The HUD stat views for lives, absorption, armor, oxygen and hunger are singletons,
            // one per HUD.
            Bind<ILivesStatsView>().To<LivesStatsView> ().InSingletonScope ();
            Bind<IAbsorptionStatsView>().To<AbsorptionStatsView>().InSingletonScope();
            Bind<IArmorStatsView>().To<ArmorStatsView> ().InSingletonScope ();
            Bind<IOxygenStatsView>().To<OxygenStatsView>().InSingletonScope();
            Bind<IHungerStatsView>().To<HungerStatsView> ().InSingletonScope ();
            // The media share, direction arrow, pumpkin blur, rented chunks, notifications, FPS,
            // status effect, misc stats and chat filter views are single shared instances.
            Bind<IMediaShareView>().To<MediaShareView>().InSingletonScope();
            Bind<IDirectionArrowView>().To<DirectionArrowView>().InSingletonScope();
            Bind<IPumpkinBlurView>().To<PumpkinBlurView>().InSingletonScope();
            Bind<IRentedChunksListWindowView>().To<RentedChunksListWindowView>().InSingletonScope();
            Bind<INotificationsView>().To<NotificationsView>().InSingletonScope();
            Bind<IFPSView>().To<FPSView>().InSingletonScope();
            Bind<IStatusEffectsView>().To<StatusEffectsView>().InSingletonScope();
            Bind<IMiscStatsView>().To<MiscStatsView>().InSingletonScope();
            Bind<IFilterChatWindowView>().To<FilterChatWindowView>().InSingletonScope();
            // The screen fader, daily bonus window and average FPS counter are singletons.
            Bind<IScreenFader>().To<ScreenFader>().InSingletonScope();
            Bind<IDailyBonusWindowView>().To<DailyBonusWindowView>().InSingletonScope();
            Bind<IAverageFPS>().To<AverageFPS>().InSingletonScope();
            // Particle effects have no scope, so each torch, furnace, explosion or other effect
            // request creates its own particle object.
            Bind<ITorchParticle>().To<TorchParticle>();
            Bind<IFurnaceParticle>().To<FurnaceParticle>();
            Bind<IBrewingStandParticle>().To<BrewingStandParticle>();
            Bind<IExplosionParticle>().To<ExplosionParticle>();
            Bind<ISplashParticle>().To<SplashParticle>();
            Bind<IPrivateChestParticle>().To<PrivateChestParticle>();
            Bind<ILavaParticle>().To<LavaParticle>();
            Bind<IFertilizerParticle>().To<FertilizerParticle>();
            Bind<IFireBlockParticle>().To<FireBlockParticle>();
            // The die window is a singleton. The status effect items on the next line are
            // transient, one per displayed effect.
            Bind<IDieWindowView>().To<DieWindowView>().InSingletonScope();
            Bind<IStatusEffectItem>().To<StatusEffectItem>();
            // This entry returns the existing object exposed by Tools.Tools.UIRoot instead of
            // constructing one. Singleton scope keeps the first value returned, so a later change
            // to that property is not seen through this binding.
            Bind<IUIRootInheritor>().ToMethod<UIRootInheritor>(context => Tools.Tools.UIRoot).InSingletonScope();
            // The list item and tool button entries that follow are transient, so each row or
            // button in a list is a separate object.
            Bind<IListItem>().To<ListItem>();
            Bind<IMapSelectListItem>().To<MapSelectListItem>();
            Bind<IIconListItem> ().To<IconListItem> ();
            Bind<IChunkListItem> ().To<ChunkListItem> ();
            Bind<IToolButton>().To<ToolButton>();
            Bind<IToolIcon>().To<ToolIcon>();
            Bind<IIconToolButton>().To<IconToolButton>();
            Bind<IAnimatedIconContainer>().To<AnimatedIconContainer>();
            Bind<IOnScreenMessage>().To<OnScreenMessage>();
            Bind<IMiscStatsItem> ().To<MiscStatsItem> ();
            Bind<IFilterChatItem>().To<FilterChatItem>();
            Bind<IFriendshipListItem> ().To<FriendshipListItem> ();
            Bind<IFriendshipChatItem> ().To<FriendshipChatItem> ();
            Bind<ITemplateListItem>().To<TemplateListItem>();
            Bind<IOwnedRoomsListItem>().To<OwnedRoomsListItem>();
            Bind<IOwnMapsListItem>().To<OwnMapsListItem>();
            // The message, dialog, input, slider and review windows are singletons. Each window
            // type has one view object, reused every time it opens.
            Bind<IMessageWindowView>().To<MessageWindowView>().InSingletonScope();
            Bind<IDialogWindowView>().To<DialogWindowView>().InSingletonScope();
            Bind<IThreeButtonsDialogWindowView>().To<ThreeButtonsDialogWindowView>().InSingletonScope();
            Bind<IDialogCheckboxWindowView>().To<DialogCheckboxWindowView>().InSingletonScope();
            Bind<IInputWindowView>().To<InputWindowView>().InSingletonScope();
            Bind<IChatInputWindowView>().To<ChatInputWindowView>().InSingletonScope();
            Bind<ISliderWindowView>().To<SliderWindowView>().InSingletonScope();
            Bind<IMultipleInputWindowView>().To<MultipleInputWindowView>().InSingletonScope();
            Bind<IRateUsWindowView>().To<RateUsWindowView>().InSingletonScope();
            Bind<IGoodReviewDialogWindowView>().To<GoodReviewDialogWindowView>().InSingletonScope();
            Bind<IBadReviewInputWindowView>().To<BadReviewInputWindowView>().InSingletonScope();
            // The fancy message window view has no scope, so each resolution makes a new view. Its
            // controller, bound later, is a singleton.
            Bind<IFancyMessageWindowView>().To<FancyMessageWindowView>();
            // The screenshot window and ads tools views are singletons. The outline view on the
            // next line is transient.
            Bind<IScreenshotWindowView>().To<ScreenshotWindowView>().InSingletonScope();
            Bind<IAdsToolsView>().To<AdsToolsView>().InSingletonScope();
            Bind<IOutlineView>().To<OutlineView>();
            // The drop-down items for strings, spawn zones, chat button types and rent chunk
            // button types are transient, each with its own closed type.
            Bind<IStringDropDownItem>().To<StringDropDownItem>();
            Bind<ISpawnZoneDropDownItem>().To<SpawnZoneDropDownItem>();
            Bind<IChatButtonTypeDropDownItem>().To<ChatButtonTypeDropDownItem>();
            Bind<IRentChunkButtonTypeDropDownItem>().To<RentChunkButtonTypeDropDownItem>();
            // This open generic binding maps IDropDownItem of any T to DropDownItem of the same T.
            // It covers item types that have no dedicated entry above.
            Bind(typeof(IDropDownItem<>)).To(typeof(DropDownItem<>));
            // The blocking collider, random button and top notification views are singletons.
            Bind<IBlockingCollider>().To<BlockingCollider>().InSingletonScope();
            Bind<IRandomButtonView>().To<RandomButtonView>().InSingletonScope();
            Bind<ITopNotificationView>().To<TopNotificationView>().InSingletonScope();
            Bind<ITopNotificationDialogView>().To<TopNotificationDialogView>().InSingletonScope();
            // The fog disabler, hotbar, toolbox and inventory window views are single shared
            // instances.
            Bind<ICameraFogDisabler>().To<CameraFogDisabler>().InSingletonScope();
            Bind<IHotbarView> ().To<HotbarView> ().InSingletonScope ();
            Bind<IToolboxView>().To<ToolboxView>().InSingletonScope();
            Bind<IInventoryWindowView>().To<InventoryWindowView> ().InSingletonScope ();
            Bind<ISurvivalInventoryWindowView>().To<SurvivalInventoryWindowView> ().InSingletonScope ();
            // The normal and tutorial craft windows have separate interfaces and singletons. The
            // craft list items, category items and sub-items after them are transient.
            Bind<ICraftWindowView>().To<CraftWindowView>().InSingletonScope();
            Bind<ITutorialCraftWindowView>().To<TutorialCraftWindowView>().InSingletonScope();
            Bind<ICraftListItem>().To<CraftListItem>();
            Bind<ICategoryCraftListItem>().To<CategoryCraftListItem>();
            Bind<ICraftListSubItem>().To<CraftListSubItem>();
            // The armor, furnace, brewing, chest and private chest window views are singletons,
            // one per window kind.
            Bind<IArmorWindowView>().To<ArmorWindowView>().InSingletonScope();
            Bind<IFurnaceWindowView>().To<FurnaceWindowView>().InSingletonScope();
            Bind<IBrewingWindowView>().To<BrewingWindowView>().InSingletonScope();
            Bind<IChestWindowView>().To<ChestWindowView>().InSingletonScope();
            Bind<IPrivateChestWindowView>().To<PrivateChestWindowView>().InSingletonScope();
            // The status effect list rows are transient, while the window that holds them is a
            // singleton.
            Bind<IStatusEffectsListItem>().To<StatusEffectsListItem>();
            Bind<IStatusEffectsWindowView>().To<StatusEffectsWindowView>().InSingletonScope();
            // The store, skin list and buy windows are singletons. The store item, reward item,
            // skin drop-down and skin list rows are transient, one per displayed entry.
            Bind<IStoreView>().To<StoreView>().InSingletonScope();
            Bind<ISkinListView>().To<SkinListView>().InSingletonScope();
            Bind<IBuyStoreItemWindowView>().To<BuyStoreItemWindowView>().InSingletonScope();
            Bind<IBuyQuantitativeStoreItemWindowView>().To<BuyQuantitativeStoreItemWindowView>().InSingletonScope();
            Bind<IBuySkinItemWindowView>().To<BuySkinItemWindowView>().InSingletonScope();
            Bind<IStoreItemView>().To<StoreItemView>();
            Bind<IRewardStoreItemView>().To<RewardStoreItemView>();
            Bind<ISkinListDropDownItem>().To<SkinListDropDownItem>();
            Bind<ISkinListItem>().To<SkinListItem>();
            // The owned rooms screen and its partial views are singletons. Daily bonus items are
            // transient, one per bonus slot.
            Bind<IOwnedRoomsView>().To<OwnedRoomsView>().InSingletonScope();
            Bind<IDailyBonusItem>().To<DailyBonusItem>();
            Bind<ICreateOwnedRoomPartialView>().To<CreateOwnedRoomPartialView>().InSingletonScope();
            Bind<IOwnMapsPartialView>().To<OwnMapsPartialView>().InSingletonScope();
            // The friendship screen and the block interaction view are singletons.
            Bind<IFriendshipView>().To<FriendshipView>().InSingletonScope();
            Bind<IBlockInteractionView>().To<BlockInteractionView>().InSingletonScope();
            // Enemy views are transient, one per enemy, and they receive BlobShadowView through
            // the conditional shadow binding above.
            Bind<IEnemyView>().To<EnemyView>();
            // Chunklet, cloud, sun, star and moon game objects are transient, so each sky object
            // or chunklet gets its own wrapper.
            Bind<IChunkletGameObject>().To<ChunkletGameObject>();
            Bind<ICloudGameObject>().To<CloudGameObject>();
            Bind<ISunGameObject>().To<SunGameObject>();
            Bind<IStarGameObject>().To<StarGameObject>();
            Bind<IMoonGameObject>().To<MoonGameObject>();
            // The cube cursor is a single shared instance.
            Bind<ICubeCursor>().To<CubeCursor>().InSingletonScope();
            // The block crash and block hit sound views are singletons, while the eating sound
            // view and generic sound source view are transient, one per use.
            Bind<IBlockCrashSfxView>().To<BlockCrashSfxView>().InSingletonScope();
            Bind<IEatingSfxView>().To<EatingSfxView>();
            Bind<IBlockHitSfxView>().To<BlockHitSfxView>().InSingletonScope();
            Bind<ISoundSourceView>().To<SoundSourceView>();
            // Entity views mirror the entity models above. Each is transient, so every spawned
            // entity gets a view of its own.
            Bind<IDroppableItemView>().To<DroppableItemView>();
            Bind<IArrowEntityView>().To<ArrowEntityView>();
            Bind<ILightningEntityView>().To<LightningEntityView>();
            Bind<ITNTItemView>().To<TNTItemView>();
            Bind<IFallingBlockEntityView>().To<FallingBlockEntityView>();
            Bind<ISplashEntityView>().To<SplashEntityView>();
            Bind<ISnowballEntityView>().To<SnowballEntityView>();
            Bind<IEggEntityView>().To<EggEntityView>();
            Bind<IGhastFireballEntityView>().To<GhastFireballEntityView>();
            Bind<IFishingHookEntityView>().To<FishingHookEntityView>();
            Bind<IUnknownProjectileEntityView>().To<UnknownProjectileEntityView>();
            // Mob views are transient and pair one-to-one with the mob model interfaces, one view
            // per spawned mob.
            Bind<ICowMobView>().To<CowMobView>();
            Bind<ICreeperMobView>().To<CreeperMobView>();
            Bind<ISheepMobView>().To<SheepMobView>();
            Bind<ISpiderMobView>().To<SpiderMobView>();
            Bind<IPigMobView>().To<PigMobView>();
            Bind<IOcelotMobView>().To<OcelotMobView>();
            Bind<ISkeletonMobView>().To<SkeletonMobView>();
            Bind<IZombieMobView>().To<ZombieMobView>();
            Bind<IEndermanMobView>().To<EndermanMobView>();
            Bind<IWitchMobView>().To<WitchMobView>();
            Bind<IChickenMobView>().To<ChickenMobView>();
            Bind<ISlimeMobView>().To<SlimeMobView>();
            Bind<IRabbitMobView>().To<RabbitMobView>();
            Bind<IUnknownMobView>().To<UnknownMobView>();
            Bind<IZombiePigmanMobView>().To<ZombiePigmanMobView>();
            Bind<ISilverfishMobView>().To<SilverfishMobView>();
            Bind<IGhastMobView>().To<GhastMobView>();
            Bind<IIronGolemMobView>().To<IronGolemMobView>();
            // These three are written with their full namespace, which pins them to the types in
            // Planet.View.Entity.Mobs.
            Bind<Planet.View.Entity.Mobs.ILambMobView>().To<Planet.View.Entity.Mobs.LambMobView>();
            Bind<Planet.View.Entity.Mobs.ICalfMobView>().To<Planet.View.Entity.Mobs.CalfMobView>();
            Bind<Planet.View.Entity.Mobs.IChickMobView>().To<Planet.View.Entity.Mobs.ChickMobView>();
            Bind<IZombieBabyMobView>().To<ZombieBabyMobView>();
            Bind<IPigletMobView>().To<PigletMobView>();
            Bind<IWolfMobView>().To<WolfMobView>();
            Bind<IWolflingMobView>().To<WolflingMobView>();
            Bind<IRabbitChildMobView>().To<RabbitChildMobView>();
            Bind<IOcelotKittenMobView>().To<OcelotKittenMobView>();
            Bind<IZombiePigmanBabyMobView>().To<ZombiePigmanBabyMobView>();
            // The soul effect view has no scope, so each effect gets a new view.
            Bind<ISoulFxView>().To<SoulFxView>();
            // The rent chunk window and spawn zone highlighter are singletons. Chunk buttons are
            // transient, one per button shown.
            Bind<IRentChunkWindowView>().To<RentChunkWindowView>().InSingletonScope();
            Bind<ISpawnZoneHighlighter>().To<SpawnZoneHighlighter>().InSingletonScope();
            Bind<IChunkButton>().To<ChunkButton>();
            // The report problem, weather, damage sprite and background block views are
            // singletons.
            Bind<IReportProblemView>().To<ReportProblemView>().InSingletonScope();
            Bind<IWeatherView>().To<WeatherView>().InSingletonScope();
            Bind<IDamageSpriteView>().To<DamageSpriteView>().InSingletonScope();
            Bind<IBackgroundBlockView>().To<BackgroundBlockView>().InSingletonScope();
            // The nickname view is transient, one per nickname shown, while its controller below
            // is a singleton.
            Bind<INicknameView>().To<NicknameView>();
            // The create new game view and the gender and age selection window are singletons.
            Bind<ICreateNewGameView>().To<CreateNewGameView> ().InSingletonScope ();
            Bind<IGenderAgeSelectionWindowView>().To<GenderAgeSelectionWindowView>().InSingletonScope();

            // Controllers begin here. Most are singletons, so each screen or HUD piece has one
            // controller per kernel.
            Bind<IAccountController>().To<AccountController>().InSingletonScope ();
            Bind<IMainMenuController>().To<MainMenuController>().InSingletonScope ();
            Bind<IOnlineHelpController>().To<OnlineHelpController>().InSingletonScope ();
            Bind<IControlsHelpController>().To<ControlsHelpController>().InSingletonScope ();
            // IOptionsController has one unnamed entry and four named ones. Creative and
            // SingleplayerCreative both name CreativeOptionsController, and Survival and
            // SingleplayerSurvival both name SurvivalOptionsController. Callers choose a variant
            // by passing the GameType name, and no Tutorial entry exists.
            Bind<IOptionsController>().To<OptionsController>().InSingletonScope ();
            Bind<IOptionsController>().To<CreativeOptionsController>().InSingletonScope().Named(GameType.Creative.ToString());
            Bind<IOptionsController>().To<SurvivalOptionsController>().InSingletonScope().Named(GameType.Survival.ToString());
            Bind<IOptionsController>().To<CreativeOptionsController>().InSingletonScope().Named(GameType.SingleplayerCreative.ToString());
            Bind<IOptionsController>().To<SurvivalOptionsController>().InSingletonScope().Named(GameType.SingleplayerSurvival.ToString());
            // The tips, update window and progress bar controllers are singletons.
            Bind<ITipsController>().To<TipsController>().InSingletonScope ();
            Bind<IUpdateWindowController>().To<UpdateWindowController>().InSingletonScope ();
            Bind<IProgressBarController>().To<ProgressBarController>().InSingletonScope();
            // The creative game menu controller is a singleton.
            Bind<ICreativeGameMenuController>().To<CreativeGameMenuController>().InSingletonScope();
            // These two game menu controllers have no scope, so each resolution creates a new
            // controller, while the other game menu controllers are singletons.
            Bind<ISurvivalGameMenuController>().To<SurvivalGameMenuController>();
            Bind<ITutorialGameMenuController>().To<TutorialGameMenuController>();
            // The singleplayer game menu controllers have their own interfaces and are singletons.
            Bind<ISingleplayerSurvivalGameMenuController>().To<SingleplayerSurvivalGameMenuController>().InSingletonScope();
            Bind<ISingleplayerCreativeGameMenuController>().To<SingleplayerCreativeGameMenuController>().InSingletonScope();
            // The map window controller is shared. The HUD controllers follow, each a singleton.
            Bind<IMapWindowController>().To<MapWindowController>().InSingletonScope();
            Bind<ICreativeHUDController>().To<CreativeHUDController>().InSingletonScope();
            // ISurvivalHUDController has an unconditional SurvivalHUDController entry here. A
            // conditional entry follows for chains under the SingleplayerSurvival name.
            Bind<ISurvivalHUDController>().To<SurvivalHUDController>().InSingletonScope();
            Bind<ITutorialHUDController>().To<TutorialHUDController>().InSingletonScope();
            // When an ancestor binding is named SingleplayerSurvival, this conditional entry
            // matches and is preferred over the unconditional one above. Singleplayer survival
            // therefore gets its own HUD controller, and all other chains get the default.
            Bind<ISurvivalHUDController>().To<SingleplayerSurvivalHUDController>().WhenAnyAnchestorNamed(GameType.SingleplayerSurvival.ToString()).InSingletonScope();
            // The singleplayer creative HUD controller resolves only under a SingleplayerCreative
            // ancestor; this module has no unconditional fallback for its interface.
            Bind<ISingleplayerCreativeHUDController>().To<SingleplayerCreativeHUDController>().WhenAnyAnchestorNamed(GameType.SingleplayerCreative.ToString()).InSingletonScope();
            // The position info controllers have separate interfaces per mode, so each request has
            // one candidate.
            Bind<ICreativePositionInfoController>().To<CreativePositionInfoController>().InSingletonScope();
            Bind<ISingleplayerCreativePositionInfoController>().To<SingleplayerCreativePositionInfoController>().InSingletonScope();
            Bind<ISurvivalPositionInfoController>().To<SurvivalPositionInfoController>().InSingletonScope();
            Bind<ITTLController>().To<TTLController>().InSingletonScope();
            // The top-button controllers are split by interface per game type, all singletons.
            Bind<ISurvivalTopButtonsController>().To<SurvivalTopButtonsController>().InSingletonScope();
            Bind<ICreativeTopButtonsController>().To<CreativeTopButtonsController>().InSingletonScope();
            Bind<ITutorialTopButtonsController>().To<TutorialTopButtonsController>().InSingletonScope();
            Bind<ISingleplayerSurvivalTopButtonsController>().To<SingleplayerSurvivalTopButtonsController>().InSingletonScope();
            Bind<ISingleplayerCreativeTopButtonsController>().To<SingleplayerCreativeTopButtonsController>().InSingletonScope();
            // The user info window controllers are chosen by requested name, Creative or Survival.
            // The matching views above are chosen by ancestor name instead.
            Bind<IUserInfoWindowController>().To<UserInfoWindowController>().InSingletonScope().Named(GameType.Creative.ToString());
            Bind<IUserInfoWindowController>().To<SurvivalUserInfoWindowController>().InSingletonScope().Named(GameType.Survival.ToString());
            // The chat and system message window controllers and the debug panel controller are
            // singletons.
            Bind<IChatMessagesWindowController>().To<ChatMessagesWindowController>().InSingletonScope();
            Bind<ISystemMessagesWindowController>().To<SystemMessagesWindowController>().InSingletonScope();
            Bind<IDebugPanelController>().To<DebugPanelController>().InSingletonScope();
            // The stat controllers pair with the stat views above, each a singleton.
            Bind<ILivesStatsController>().To<LivesStatsController> ().InSingletonScope ();
            Bind<IAbsorptionStatsController>().To<AbsorptionStatsController>().InSingletonScope();
            Bind<IArmorStatsController>().To<ArmorStatsController> ().InSingletonScope ();
            Bind<IOxygenStatsController>().To<OxygenStatsController>().InSingletonScope();
            Bind<IHungerStatsController>().To<HungerStatsController> ().InSingletonScope ();
            // The media share, notifications, FPS, pumpkin blur, direction arrow and rented chunks
            // controllers are singletons.
            Bind<IMediaShareController>().To<MediaShareController>().InSingletonScope();
            Bind<INotificationsController>().To<NotificationsController>().InSingletonScope();
            Bind<IFPSController>().To<FPSController>().InSingletonScope();
            Bind<IPumpkinBlurController>().To<PumpkinBlurController>().InSingletonScope();
            Bind<IDirectionArrowController>().To<DirectionArrowController>().InSingletonScope();
            Bind<IRentedChunksListWindowController>().To<RentedChunksListWindowController>().InSingletonScope();
            // The misc stats, chat filter, daily bonus, gender and age, die window and status
            // effect controllers are singletons.
            Bind<IMiscStatsController>().To<MiscStatsController>().InSingletonScope();
            Bind<IFilterChatWindowController>().To<FilterChatWindowController>().InSingletonScope();
            Bind<IDailyBonusWindowController>().To<DailyBonusWindowController>().InSingletonScope();
            Bind<IGenderAgeSelectionWindowController>().To<GenderAgeSelectionWindowController>().InSingletonScope();
            Bind<IDieWindowController>().To<DieWindowController>().InSingletonScope();
            Bind<IStatusEffectsController>().To<StatusEffectsController>().InSingletonScope();
            // The nausea status effect view is bound among the controllers, as a singleton.
            Bind<INauseaStatusEffectView>().To<NauseaStatusEffectView>().InSingletonScope();
            // The toolbox controller is chosen by ancestor GameType name. Creative and
            // SingleplayerCreative get the creative controller, Survival and SingleplayerSurvival
            // get the survival one, and Tutorial gets its own. No fallback exists for other
            // chains.
            Bind<IToolboxController>().To<CreativeToolboxController>().WhenAnyAnchestorNamed(GameType.Creative.ToString()).InSingletonScope();
            Bind<IToolboxController>().To<SurvivalToolboxController>().WhenAnyAnchestorNamed(GameType.Survival.ToString()).InSingletonScope();
            Bind<IToolboxController>().To<TutorialToolboxController>().WhenAnyAnchestorNamed(GameType.Tutorial.ToString()).InSingletonScope();
            Bind<IToolboxController>().To<SurvivalToolboxController>().WhenAnyAnchestorNamed(GameType.SingleplayerSurvival.ToString()).InSingletonScope();
            Bind<IToolboxController>().To<CreativeToolboxController>().WhenAnyAnchestorNamed(GameType.SingleplayerCreative.ToString()).InSingletonScope();
            // The hotbar controller is a single instance for every game type.
            Bind<IHotbarController> ().To<HotbarController> ().InSingletonScope ();
            // The inventory window controller follows the same ancestor-name pattern as the
            // toolbox: creative for both creative names, survival for both survival names,
            // tutorial for Tutorial.
            Bind<IInventoryWindowController> ().To<CreativeInventoryWindowController> ()
                .WhenAnyAnchestorNamed (GameType.Creative.ToString ()).InSingletonScope ();
            Bind<IInventoryWindowController> ().To<SurvivalInventoryWindowController> ()
                .WhenAnyAnchestorNamed (GameType.Survival.ToString ()).InSingletonScope ();
            Bind<IInventoryWindowController> ().To<TutorialInventoryWindowController> ()
                .WhenAnyAnchestorNamed (GameType.Tutorial.ToString ()).InSingletonScope ();
            Bind<IInventoryWindowController> ().To<SurvivalInventoryWindowController> ()
                .WhenAnyAnchestorNamed (GameType.SingleplayerSurvival.ToString ()).InSingletonScope ();
            Bind<IInventoryWindowController> ().To<CreativeInventoryWindowController> ()
                .WhenAnyAnchestorNamed (GameType.SingleplayerCreative.ToString ()).InSingletonScope ();
            // The craft, tutorial craft, armor, furnace, brewing, chest, private chest and status
            // effect window controllers are singletons.
            Bind<ICraftWindowController>().To<CraftWindowController>().InSingletonScope();
            Bind<ITutorialCraftWindowController>().To<TutorialCraftWindowController>().InSingletonScope();
            Bind<IArmorWindowController>().To<ArmorWindowController>().InSingletonScope();
            Bind<IFurnaceWindowController>().To<FurnaceWindowController>().InSingletonScope();
            Bind<IBrewingWindowController>().To<BrewingWindowController>().InSingletonScope();
            Bind<IChestWindowController>().To<ChestWindowController>().InSingletonScope();
            Bind<IPrivateChestWindowController>().To<PrivateChestWindowController>().InSingletonScope();
            Bind<IStatusEffectsWindowController>().To<StatusEffectsWindowController>().InSingletonScope();
            // The spinner controller is shared, and so are all the window controllers that follow.
            Bind<ISpinnerController>().To<SpinnerController>().InSingletonScope();
            Bind<IMessageWindowController>().To<MessageWindowController>().InSingletonScope();
            Bind<IDialogWindowController>().To<DialogWindowController>().InSingletonScope();
            Bind<IRateUsWindowController>().To<RateUsWindowController>().InSingletonScope();
            Bind<IGoodReviewDialogWindowController>().To<GoodReviewDialogWindowController>().InSingletonScope();
            Bind<IFancyMessageWindowController>().To<FancyMessageWindowController>().InSingletonScope();
            Bind<IBadReviewInputWindowController>().To<BadReviewInputWindowController>().InSingletonScope();
            Bind<IThreeButtonsDialogWindowController>().To<ThreeButtonsDialogWindowController>().InSingletonScope();
            Bind<IDialogCheckboxWindowController>().To<DialogCheckboxWindowController>().InSingletonScope();
            Bind<IInputWindowController>().To<InputWindowController>().InSingletonScope();
            Bind<IChatInputWindowController>().To<ChatInputWindowController>().InSingletonScope();
            Bind<ISliderWindowController>().To<SliderWindowController>().InSingletonScope();
            Bind<IMultipleInputWindowController>().To<MultipleInputWindowController>().InSingletonScope();
            // The ads tools, random button and top notification controllers are singletons.
            Bind<IAdsToolsController>().To<AdsToolsController>().InSingletonScope();
            Bind<IRandomButtonController>().To<RandomButtonController>().InSingletonScope();
            Bind<ITopNotificationController>().To<TopNotificationController>().InSingletonScope();
            Bind<ITopNotificationDialogController>().To<TopNotificationDialogController>().InSingletonScope();
            // IStoreController has an unnamed default and named variants. Creative and
            // SingleplayerCreative get CreativeStoreController, Survival gets
            // SurvivalStoreController, and SingleplayerSurvival gets SingleplayerStoreController.
            // No Tutorial entry exists.
            Bind<IStoreController>().To<StoreController>().InSingletonScope();
            Bind<IStoreController>().To<CreativeStoreController>().InSingletonScope().Named(GameType.Creative.ToString());
            Bind<IStoreController>().To<CreativeStoreController>().InSingletonScope().Named(GameType.SingleplayerCreative.ToString());
            Bind<IStoreController>().To<SurvivalStoreController>().InSingletonScope().Named(GameType.Survival.ToString());
            Bind<IStoreController>().To<SingleplayerStoreController>().InSingletonScope().Named(GameType.SingleplayerSurvival.ToString());
            // The buy item windows and the skin list controller are singletons.
            Bind<IBuyStoreItemWindowController>().To<BuyStoreItemWindowController>().InSingletonScope();
            Bind<IBuyQuantitativeStoreItemWindowController>().To<BuyQuantitativeStoreItemWindowController>().InSingletonScope();
            Bind<ISkinListController>().To<SkinListController>().InSingletonScope();
            Bind<IBuySkinItemWindowController>().To<BuySkinItemWindowController>().InSingletonScope();
            // The owned rooms, friendship and thread controllers are singletons. The ping
            // controller on the line after them is transient.
            Bind<IOwnedRoomsController>().To<OwnedRoomsController>().InSingletonScope();
            Bind<IFriendshipController>().To<FriendshipController>().InSingletonScope();
            Bind<IThreadController>().To<ThreadController>().InSingletonScope();
            Bind<IPingController>().To<PingController>();
            // The connection service and connection manager are single instances per kernel.
            Bind<IConnectionService>().To<ConnectionService> ().InSingletonScope ();
            Bind<IConnectionManager>().To<ConnectionManager> ().InSingletonScope ();
            // The map controller and time controller manager are singletons.
            Bind<IMapController>().To<MapController>().InSingletonScope();
            Bind<ITimeControllerManager>().To<TimeControllerManager>().InSingletonScope();
            // The only ITimeController entry in this module is named Multiplayer. A request under
            // another name finds no entry here.
            Bind<ITimeController>().To<MultiplayerTimeController>().InSingletonScope().Named(GameMode.Multiplayer.ToString());
            // The chunklets and clouds controllers are singletons.
            Bind<IChunkletsController>().To<ChunkletsController>().InSingletonScope();
            Bind<ICloudsController>().To<CloudsController>().InSingletonScope();
            // The environment controller is chosen by ancestor GameType name. Both creative names
            // get CreativeEnvironmentController, both survival names get
            // SurvivalEnvironmentController, and Tutorial gets its own.
            Bind<IEnvironmentController>().To<CreativeEnvironmentController>().WhenAnyAnchestorNamed(GameType.Creative.ToString()).InSingletonScope();
            Bind<IEnvironmentController>().To<SurvivalEnvironmentController>().WhenAnyAnchestorNamed(GameType.Survival.ToString()).InSingletonScope();
            Bind<IEnvironmentController>().To<TutorialEnvironmentController>().WhenAnyAnchestorNamed(GameType.Tutorial.ToString()).InSingletonScope();
            Bind<IEnvironmentController>().To<CreativeEnvironmentController>().WhenAnyAnchestorNamed(GameType.SingleplayerCreative.ToString()).InSingletonScope();
            Bind<IEnvironmentController>().To<SurvivalEnvironmentController>().WhenAnyAnchestorNamed(GameType.SingleplayerSurvival.ToString()).InSingletonScope();
            // The sun, stars and moon controllers are transient, so each sky object can have its
            // own controller. The sky camera controller is shared.
            Bind<ISunController>().To<SunController>();
            Bind<IStarsController>().To<StarsController>();
            Bind<IMoonController>().To<MoonController>();
            Bind<ISkyCameraController>().To<SkyCameraController>().InSingletonScope();
            // One manager plus game process controllers named by GameType. A caller that passes
            // the current game type name receives that mode's singleton controller.
            Bind<IGameProcessControllerManager>().To<GameProcessControllerManager>().InSingletonScope();
            Bind<IGameProcessController>().To<CreativeGameProcessController>().InSingletonScope().Named(GameType.Creative.ToString());
            // The tutorial controller has its own interface, bound as a singleton under the
            // Tutorial name.
            Bind<ITutorialGameProcessController>().To<TutorialGameProcessController>().InSingletonScope().Named(GameType.Tutorial.ToString());
            // Makes the tutorial controller reachable through IGameProcessController under the
            // Tutorial name by resolving ITutorialGameProcessController. That target is a
            // singleton, so both routes hand out the same object.
            Bind<IGameProcessController>().ToMethod (context => context.Kernel.Get<ITutorialGameProcessController> ()).
                Named (GameType.Tutorial.ToString ());
            Bind<IGameProcessController>().To<SurvivalGameProcessController>().InSingletonScope().Named(GameType.Survival.ToString());
            Bind<IGameProcessController>().To<SingleplayerSurvivalGameProcessController>().InSingletonScope().Named(GameType.SingleplayerSurvival.ToString());
            Bind<IGameProcessController>().To<SingleplayerCreativeGameProcessController>().InSingletonScope().Named(GameType.SingleplayerCreative.ToString());
            // The player and block interaction controllers are singletons.
            Bind<IPlayerController>().To<PlayerController>().InSingletonScope();
            Bind<IBlockInteractionController>().To<BlockInteractionController> ().InSingletonScope ();
            // The players list window controllers are chosen by requested name, Creative or
            // Survival.
            Bind<IPlayersListWindowController>().To<PlayersListWindowController>().InSingletonScope().Named(GameType.Creative.ToString());
            Bind<IPlayersListWindowController>().To<SurvivalPlayersListWindowController>().InSingletonScope().Named(GameType.Survival.ToString());
            // CreativeInventoryController is bound twice with different digSpeed values: 2.2 under
            // Creative and 0.25 under SingleplayerCreative below. WithConstructorArgument matches
            // by parameter name, so the string must equal the constructor parameter's name
            // exactly.
            Bind<IPlayerInventoryController>().To<CreativeInventoryController>().InSingletonScope().Named(GameType.Creative.ToString()).
                WithConstructorArgument("digSpeed", 2.2f);
            // The survival and tutorial inventory controllers take no extra arguments.
            // SingleplayerSurvival reuses SurvivalInventoryController.
            Bind<IPlayerInventoryController>().To<SurvivalInventoryController>().InSingletonScope().Named(GameType.Survival.ToString());
            Bind<IPlayerInventoryController>().To<TutorialInventoryController>().InSingletonScope().Named(GameType.Tutorial.ToString());
            Bind<IPlayerInventoryController>().To<SurvivalInventoryController>().InSingletonScope().Named(GameType.SingleplayerSurvival.ToString());
            Bind<IPlayerInventoryController>().To<CreativeInventoryController>().InSingletonScope().Named(GameType.SingleplayerCreative.ToString()).
                WithConstructorArgument("digSpeed", 0.25f);
            // The block sound, audio, damage sprite, background block, nickname, screenshot,
            // report and rent chunk controllers are singletons.
            Bind<IBlockSfxController>().To<BlockSfxController>().InSingletonScope();
            Bind<IAudioController>().To<AudioController>().InSingletonScope();
            Bind<IDamageSpriteController>().To<DamageSpriteController>().InSingletonScope();
            Bind<IBackgroundBlockController>().To<BackgroundBlockController>().InSingletonScope();
            Bind<INicknameController>().To<NicknameController>().InSingletonScope();
            Bind<IScreenshotWindowController>().To<ScreenshotWindowController>().InSingletonScope();
            Bind<IReportProblemWindowController>().To<ReportProblemWindowController>().InSingletonScope();
            Bind<IRentChunkWindowController>().To<RentChunkWindowController>().InSingletonScope();
            // The weather controller and create new game controller are singletons.
            Bind<IWeatherController>().To<WeatherController>().InSingletonScope();
            Bind<ICreateNewGameController>().To<CreateNewGameController>().InSingletonScope();
            // Core services begin here, mostly singletons. The downloader is transient, so each
            // download gets its own instance.
            Bind<IConfigurationService>().To<ConfigurationService>().InSingletonScope();
            Bind<IAdsManager>().To<AdsManager>().InSingletonScope();
            Bind<ICoroutineExecutor>().To<CoroutineExecutor>().InSingletonScope();
            Bind<IDownloader>().To<Downloader>();
            Bind<IOptionsService>().To<OptionsService>().InSingletonScope ();
            // A lambda calls the DummyLicenseVerification constructor directly, so Ninject injects
            // nothing into it. Singleton scope means the lambda runs only on the first request.
            Bind<ILicenseVerification>().ToMethod (request => new DummyLicenseVerification ()).InSingletonScope ();
            // The sunlight, texture animation, block processing and light calculation services are
            // singletons shared by all chunks.
            Bind<ISunLightService>().To<SunLightService>().InSingletonScope();
            Bind<IAnimateTexturesService>().To<AnimateTexturesService>().InSingletonScope();
            Bind<IBlocksProcessService>().To<BlocksProcessService>().InSingletonScope();
            Bind<ILightCalculationService>().To<LightCalculationService>().InSingletonScope();
            // Only a Multiplayer-named coordinates offset service is registered here. A request
            // under any other name finds no entry in this module.
            Bind<ICoordinatesOffsetService>().To<CoordinatesOffsetService>().InSingletonScope()
                    .Named(GameMode.Multiplayer.ToString());
            Bind<IToolsService>().To<ToolsService>().InSingletonScope();
            // Tutorial chains get LocalProcessActionService as the matching conditional entry.
            // Every other chain falls to the unconditional ProcessActionService.
            Bind<IProcessActionService>().To<LocalProcessActionService>().WhenAnyAnchestorNamed(GameType.Tutorial.ToString()).InSingletonScope();
            Bind<IProcessActionService>().To<ProcessActionService>().InSingletonScope();
            // The singleplayer chunk event service and the process event service are singletons.
            Bind<ISingleplayerChunkEventService>().To<SingleplayerChunkEventService>().InSingletonScope();
            Bind<IProcessEventService>().To<ProcessEventService>().InSingletonScope();
            // Entity pool choice: a Creative ancestor gets CreativeEntityPoolService, and a
            // SingleplayerCreative ancestor gets SurvivalEntityPoolService. All other chains get
            // the unconditional SurvivalEntityPoolService.
            Bind<IEntityPoolService>().To<CreativeEntityPoolService>().WhenAnyAnchestorNamed(GameType.Creative.ToString()).InSingletonScope();
            Bind<IEntityPoolService>().To<SurvivalEntityPoolService>().WhenAnyAnchestorNamed(GameType.SingleplayerCreative.ToString()).InSingletonScope();
            Bind<IEntityPoolService>().To<SurvivalEntityPoolService>().InSingletonScope();
            // The TNT, splash, droppable item and map entity pools are singletons.
            Bind<ITNTEntityPoolService>().To<TNTEntityPoolService>().InSingletonScope();
            Bind<ISplashEntityPoolService>().To<SplashEntityPoolService>().InSingletonScope();
            Bind<IDroppableItemPoolService>().To<DroppableItemPoolService>().InSingletonScope();
            Bind<IMapEntityPoolService>().To<MapEntityPoolService>().InSingletonScope();
            // Two transports share INetworkService and are chosen by ConnectionType name, Udt or
            // Tcp. Both get the same arguments matched by parameter name: connectTimeout 10 * 1000
            // = 10000, recvTimeout 0, sendTimeout 5 * 1000 = 5000. No scope is set, so each
            // request builds a new service.
            Bind<INetworkService>().To<UDTNetworkService>().Named(ConnectionType.Udt.ToString())
                .WithConstructorArgument("connectTimeout", 10 * 1000).WithConstructorArgument("recvTimeout", 0)
                .WithConstructorArgument("sendTimeout", 5 * 1000);
            // The TCP entry repeats the UDP values. Changing one transport's timeouts means
            // editing only its own entry.
            Bind<INetworkService>().To<TCPNetworkService>().Named(ConnectionType.Tcp.ToString())
                .WithConstructorArgument("connectTimeout", 10 * 1000).WithConstructorArgument("recvTimeout", 0)
                .WithConstructorArgument("sendTimeout", 5 * 1000);
            // The network reader and writer are transient, so each request gets its own pair.
            Bind<INetworkReader>().To<NetworkReader>();
            Bind<INetworkWriter>().To<NetworkWriter>();
            // The ray-box collision service is a singleton, and the delayed start launcher is
            // transient.
            Bind<IRayBoxCollisionService>().To<RayBoxCollisionService>().InSingletonScope();
            Bind<IDelayedStartLauncher>().To<DelayedStartLauncher>();
            // Mesh builders follow, one singleton per block shape. The IBlockBuilderFactory bound
            // below is also a singleton.
            Bind<IHandBuilder>().To<HandBuilder>().InSingletonScope();
            Bind<IBlockBuilder>().To<BlockBuilder>().InSingletonScope();
            Bind<ISimpleLightBlockBuilder>().To<SimpleLightBlockBuilder>().InSingletonScope();
            Bind<IBrewingStandBuilder>().To<BrewingStandBuilder>().InSingletonScope();
            Bind<IDoorBuilder>().To<DoorBuilder>().InSingletonScope();
            Bind<ILogBuilder>().To<LogBuilder>().InSingletonScope();
            Bind<ITrapDoorBuilder>().To<TrapDoorBuilder>().InSingletonScope();
            Bind<IStairsBuilder>().To<StairsBuilder>().InSingletonScope();
            Bind<IFlowingBuilder>().To<FlowingBuilder>().InSingletonScope();
            Bind<IChunkletBuilder>().To<ChunkletBuilder>().InSingletonScope();
            Bind<ICrossBuilder>().To<CrossBuilder>().InSingletonScope();
            Bind<ITorchBuilder>().To<TorchBuilder>().InSingletonScope();
            Bind<IFenceBuilder>().To<FenceBuilder>().InSingletonScope();
            Bind<ICobbleStoneWallBuilder>().To<CobbleStoneWallBuilder>().InSingletonScope();
            Bind<IStemBuilder>().To<StemBuilder>().InSingletonScope();
            Bind<ICauldronBuilder>().To<CauldronBuilder>().InSingletonScope();
            Bind<ICactusBuilder>().To<CactusBuilder>().InSingletonScope();
            Bind<ISlimeBlockBuilder>().To<SlimeBlockBuilder>().InSingletonScope();
            Bind<ICrossPaneBuilder>().To<CrossPaneBuilder>().InSingletonScope();
            Bind<IFenceGateBuilder>().To<FenceGateBuilder>().InSingletonScope();
            Bind<ICakeBuilder>().To<CakeBuilder>().InSingletonScope();
            Bind<IAsymmetricBlockBuilder>().To<AsymmetricBlockBuilder>().InSingletonScope();
            Bind<IVinesBuilder>().To<VinesBuilder>().InSingletonScope();
            Bind<ISnowPlateBuilder>().To<SnowPlateBuilder>().InSingletonScope();
            Bind<IGridBuilder>().To<GridBuilder>().InSingletonScope();
            Bind<IDirectionalBlockBuilder>().To<DirectionalBlockBuilder>().InSingletonScope();
            Bind<IDoublePlantsBuilder>().To<DoublePlantsBuilder>().InSingletonScope();
            Bind<IHayBaleBlockBuilder>().To<HayBaleBlockBuilder>().InSingletonScope();
            Bind<IBedBlockBuilder>().To<BedBlockBuilder>().InSingletonScope();
            // The item, fire, colored block, stained glass and colored pane builders are
            // singletons like the block builders.
            Bind<IItemBuilder>().To<ItemBuilder>().InSingletonScope();
            Bind<IFireBuilder>().To<FireBuilder>().InSingletonScope();
            Bind<IColoredBlockBuilder>().To<ColoredBlockBuilder>().InSingletonScope();
            Bind<IStainedGlassBlockBuilder>().To<StainedGlassBlockBuilder>().InSingletonScope();
            Bind<IColoredCrossPaneBuilder>().To<ColoredCrossPaneBuilder>().InSingletonScope();
            // The cloud texture generator and texture mesh creator are singletons.
            Bind<ICloudTextureGenerator>().To<CloudTextureGenerator>().InSingletonScope();
            Bind<ITextureMeshCreator>().To<TextureMeshCreator>().InSingletonScope();
            // The teleport service is shared.
            Bind<ITeleportService>().To<TeleportService>().InSingletonScope();
            // The user input service is chosen by ancestor GameType name. Both survival names get
            // the survival service, both creative names get the creative one, and Tutorial gets
            // its own. No fallback entry exists.
            Bind<IUserInputService>().To<SurvivalUserInputService>()
                    .WhenAnyAnchestorNamed (GameType.SingleplayerSurvival.ToString ()).InSingletonScope();
            Bind<IUserInputService>().To<CreativeUserInputService>()
                    .WhenAnyAnchestorNamed (GameType.SingleplayerCreative.ToString ()).InSingletonScope();
            Bind<IUserInputService>().To<CreativeUserInputService>()
                    .WhenAnyAnchestorNamed (GameType.Creative.ToString ()).InSingletonScope();
            Bind<IUserInputService>().To<SurvivalUserInputService>()
                    .WhenAnyAnchestorNamed (GameType.Survival.ToString ()).InSingletonScope();
            Bind<IUserInputService>().To<TutorialUserInputService>()
                    .WhenAnyAnchestorNamed (GameType.Tutorial.ToString ()).InSingletonScope();
            // Touch input controllers are named Creative, Survival and Tutorial, and callers must
            // request one of those names.
            Bind<ITouchInputController>().To<CreativeTouchInputController>()
                .InSingletonScope().Named(GameType.Creative.ToString());
            Bind<ITouchInputController>().To<SurvivalTouchInputController>()
                .InSingletonScope().Named(GameType.Survival.ToString());
            Bind<ITouchInputController>().To<TutorialTouchInputController>()
                .InSingletonScope().Named(GameType.Tutorial.ToString());
            // Unlike the three named entries above, the singleplayer survival variant is chosen by
            // ancestor name rather than requested name. No SingleplayerCreative entry exists for
            // this interface.
            Bind<ITouchInputController>().To<SurvivalTouchInputController> ()
                    .WhenAnyAnchestorNamed (GameType.SingleplayerSurvival.ToString ()).InSingletonScope ();
            // The keyboard, finger, audio and audio listener services are singletons.
            Bind<IKeyboardInputService>().To<KeyboardInputService> ().InSingletonScope ();
            Bind<IFingerInputService>().To<FingerInputService>().InSingletonScope();
            Bind<IAudioService>().To<AudioService>().InSingletonScope();
            Bind<IAudioListenerService>().To<AudioListenerService> ().InSingletonScope ();
            // The windows, crash watcher, rate, localization and Facebook services are single
            // shared instances.
            Bind<IWindowsService>().To<WindowsService> ().InSingletonScope ();
            Bind<ICrashWatcherService>().To<CrashWatcherService> ().InSingletonScope ();
            Bind<IRateService>().To<RateService> ().InSingletonScope ();
            Bind<ILocalizationService>().To<LocalizationService>().InSingletonScope();
            Bind<IFacebookService>().To<FacebookService>().InSingletonScope();
            // The media share, screenshot maker, particle generator, store and skin services are
            // singletons.
            Bind<IMediaShareService>().To<MediaShareService>().InSingletonScope();
            Bind<IScreenshotMakerService>().To<ScreenshotMakerService>().InSingletonScope();
            Bind<IParticleGeneratorService>().To<ParticleGeneratorService>().InSingletonScope();
            Bind<IStoreService>().To<StoreService>().InSingletonScope();
            Bind<ISkinService>().To<SkinService>().InSingletonScope();
            // The craft, furnace and brewing recipe services are singletons, each one shared
            // recipe source.
            Bind<ICraftRecipesService>().To<CraftRecipesService> ().InSingletonScope ();
            Bind<IFurnaceRecipesService>().To<FurnaceRecipesService> ().InSingletonScope ();
            Bind<IBrewingRecipesService>().To<BrewingRecipesService>().InSingletonScope();
            // The entity interaction, portal activation, tutorial, mail and reward services are
            // singletons.
            Bind<IEntityInteractionService>().To<EntityInteractionService>().InSingletonScope();
            Bind<IPortalActivationService>().To<PortalActivationService>().InSingletonScope();
            Bind<ITutorialService>().To<TutorialService>().InSingletonScope();
            Bind<IMailService>().To<MailService>().InSingletonScope();
            Bind<IRewardService>().To<RewardService>().InSingletonScope();
            // The finger gestures wrapper and the friendship, rent chunk, top notification and
            // Firebase notification services are singletons.
            Bind<IFingerGesturesWrapper>().To<FingerGesturesWrapper>().InSingletonScope();
            Bind<IFriendshipService>().To<FriendshipService>().InSingletonScope();
            Bind<IRentChunkService>().To<RentChunkService>().InSingletonScope();
            Bind<ITopNotificationService> ().To<TopNotificationService> ().InSingletonScope ();
            Bind<IFirebaseNotificationService>().To<FirebaseNotificationService>().InSingletonScope();
            // The chunk content provider is the same class under Creative, Survival and Tutorial
            // ancestors. This module has no entry for either singleplayer name or for an
            // unconditional request.
            Bind<IChunkContentProvider>().To<ChunkContentProvider>().WhenAnyAnchestorNamed(GameType.Creative.ToString()).InSingletonScope();
            Bind<IChunkContentProvider>().To<ChunkContentProvider>().WhenAnyAnchestorNamed(GameType.Survival.ToString()).InSingletonScope();
            Bind<IChunkContentProvider>().To<ChunkContentProvider>().WhenAnyAnchestorNamed(GameType.Tutorial.ToString()).InSingletonScope();
            // Unity's Mesh is bound to itself with no scope, so each request runs Mesh's
            // constructor and returns a new mesh.
            Bind<Mesh>().ToSelf();
            // Factories follow. Most are kernel-wide singletons.
            Bind<IEntityFactory>().To<EntityFactory>().InSingletonScope();
            Bind<IViewFactory>().To<ViewFactory>().InSingletonScope();
            Bind<IViewControllerFactory>().To<ViewControllerFactory>().InSingletonScope();
            Bind<IChunkletFactory>().To<ChunkletFactory>().InSingletonScope();
            Bind<IChunkletGameObjectFactory>().To<ChunkletGameObjectFactory>().InSingletonScope();
            Bind<IBlockBuilderFactory>().To<BlockBuilderFactory>().InSingletonScope();
            Bind<IChunkContentFactory>().To<ChunkContentFactory>().InSingletonScope();
            Bind<IMeshDataFactory>().To<MeshDataFactory>().InSingletonScope();
            Bind<IBlockDataFactory>().To<BlockDataFactory>().InSingletonScope();
            Bind<IItemFactory>().To<ItemFactory>().InSingletonScope();
            Bind<IBlockFactory>().To<BlockFactory>().InSingletonScope();
            Bind<IActionFactory>().To<ActionFactory>().InSingletonScope();
            Bind<IItemStackFactory> ().To<ItemStackFactory> ().InSingletonScope ();
            Bind<IEnvironmentGameObjectFactory>().To<EnvironmentGameObjectFactory>().InSingletonScope();
            Bind<IEnvironmentControllersFactory>().To<EnvironmentControllersFactory>().InSingletonScope();
            Bind<IViewModelFactory>().To<ViewModelFactory>().InSingletonScope();
            Bind<IInputServiceFactory>().To<InputServiceFactory>().InSingletonScope();
            Bind<IToolModelFactory>().To<ToolModelFactory>().InSingletonScope();
            // The poolable factory uses an open generic binding, so IPoolableFactory of any T maps
            // to PoolableFactory of the same T. It has no scope, so each request makes a new
            // factory.
            Bind(typeof(IPoolableFactory<>)).To(typeof(PoolableFactory<>));
            // This non-generic binding is written in typeof form and has no scope.
            Bind(typeof(IStoreDictionaryPoolableFactory)).To(typeof(StoreDictionaryPoolableFactory));
            // The game object pool, atlas, network service, recipe, particle and tool button
            // factories are singletons.
            Bind<IGameObjectPoolFactory>().To<GameObjectPoolFactory>().InSingletonScope();
            Bind<IAtlasFactory>().To<AtlasFactory>().InSingletonScope();
            Bind<INetworkServiceFactory>().To<NetworkServiceFactory>().InSingletonScope();
            Bind<IRecipeFactory>().To<RecipeFactory>().InSingletonScope();
            Bind<IParticleFactory>().To<ParticleFactory>().InSingletonScope();
            Bind<IToolButtonFactory>().To<ToolButtonFactory>().InSingletonScope();
            // The icon, craft, chunk and friendship list item factories are singletons.
            Bind<IIconListItemFactory>().To<IconListItemFactory>().InSingletonScope();
            Bind<ICraftListItemFactory>().To<CraftListItemFactory>().InSingletonScope();
            Bind<IChunkListItemFactory>().To<ChunkListItemFactory>().InSingletonScope();
            Bind<IFriendshipListItemFactory>().To<FriendshipListItemFactory>().InSingletonScope();
            Bind<IFriendshipChatItemFactory>().To<FriendshipChatItemFactory>().InSingletonScope();
            // These are closed generic bindings: the list item factory is chosen by the item
            // interface in the type argument. No open IListItemFactory entry exists here, and both
            // are transient.
            Bind<IListItemFactory<IOwnedRoomsListItem>>().To<OwnedRoomsListItemsFactory>();
            Bind<IListItemFactory<IOwnMapsListItem>>().To<OwnMapsListItemsFactory>();
            // The tile entity factory is shared.
            Bind<ITileEntityFactory>().To<TileEntityFactory> ().InSingletonScope ();
            // The tutorial server resolves only under a Tutorial ancestor, and no other entry
            // exists for its interface.
            Bind<ITutorialServer>().To<TutorialServer>().WhenAnyAnchestorNamed(GameType.Tutorial.ToString()).InSingletonScope();

            // Fonts come from ResourceProvider, and only for injection targets marked with
            // ResourceAttribute. An unmarked UIFont target does not match this entry.
            Bind<UIFont> ().ToProvider<ResourceProvider<UIFont>> ().WhenTargetHas (typeof(ResourceAttribute));
            // Atlases follow the same rule: ResourceProvider supplies them only where the target
            // carries ResourceAttribute.
            Bind<UIAtlas> ().ToProvider<ResourceProvider<UIAtlas>> ().WhenTargetHas (typeof(ResourceAttribute));
        }
    }
}
