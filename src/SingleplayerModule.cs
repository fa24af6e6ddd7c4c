/*
 * Wires the singleplayer game into a Ninject kernel. Load maps each interface to its
 * implementation and decides, per binding, whether one shared instance lives as long as the kernel
 * or a new object is built for every request. Many services are registered several times under one
 * interface, so callers must resolve them with the matching name, metadata or request context.
 * Bindings are told apart by a string taken from an enum's ToString, by metadata holding the game
 * type, or by a condition on the chain of requests. Fixed constructor arguments let one class
 * serve as several differently configured singletons, as with mob generators, biomes and
 * decorators. The two private helpers serve Load: one hands every matching IProcessActionService
 * request the single LocalProcessActionService, and the other walks a request's parents to decide
 * which IComponent bindings apply.
 */
using System;
using LibNbt;
using Ninject;
using Ninject.Modules;
using Planet.Controller;
using Planet.Controller.MainMenu.SinglePlayer;
using Planet.Enums;
using Planet.Model.DamageSource;
using Planet.Model.Singleplayer.Consume;
using Planet.Model.Singleplayer.Craft;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Age;
using Planet.Model.Singleplayer.Entity.Breeding;
using Planet.Model.Singleplayer.Entity.Mobs;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Model.Singleplayer.Food;
using Planet.Model.Singleplayer.Inventory;
using Planet.Model.Singleplayer.Map;
using Planet.Model.Singleplayer.StatusEffects;
using Planet.Model.Singleplayer.TileEntity;
using Planet.Scripts.Enums;
using Planet.Service;
using Planet.Service.ChunkContent;
using Planet.Service.Map;
using Planet.Service.Network;
using Planet.Service.Singleplayer;
using Planet.Service.Singleplayer.ActionProcessor;
using Planet.Service.Singleplayer.ActionProcessor.ApplyToBlock;
using Planet.Service.Singleplayer.AITask;
using Planet.Service.Singleplayer.ChunkContent;
using Planet.Service.Singleplayer.ChunkContent.Biome;
using Planet.Service.Singleplayer.ChunkContent.Generator;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Singleplayer.Difficulty;
using Planet.Service.Singleplayer.EntityProcessor;
using Planet.Service.Singleplayer.MobGenerator;
using Planet.Service.Singleplayer.Physics;
using Planet.Service.Singleplayer.TickBlocksService;
using Planet.Service.Singleplayer.TileEntityProcessor;
using Planet.Service.Singleplayer.UpdateBlockService;
using Planet.Service.Singleplayer.Weather;
using Planet.Service.SinglePlayer;
using Planet.Service.SinglePlayer.ActionProcessor;
using Planet.Service.SinglePlayer.CheckNeighborService;
using Planet.Service.SinglePlayer.MobPatternChecker;
using Planet.Service.Tutorial;
using Planet.Tools;
using Planet.Tools.FileProcessing;
using Planet.View.Entity;
using protocol;

namespace Planet
{
	/// <summary>
	/// Its bindings exist only after the module is loaded into a kernel, which runs Load; resolving
	/// any of these services before that fails to find them.
	/// </summary>
	public class SingleplayerModule : NinjectModule
	{
		/// <summary>
		/// Any binding without InSingletonScope is transient, so each resolution constructs a fresh
		/// object. Order within this method matters only when Ninject ranks bindings of the same
		/// service: conditional bindings beat unconditional ones, and closed generic bindings beat
		/// open ones. Two bindings with the same service, name, metadata and condition would make a
		/// single-instance request ambiguous.
		/// </summary>
		public override void Load()
		{
			// This is one shared hunger object per kernel for ISingleplayerHunger. The IComponent
			// binding of the same class further down is a separate, transient binding, so an
			// object obtained through it is never this singleton.
			Bind<ISingleplayerHunger>().To<SingleplayerHunger>().InSingletonScope();
			// These are transient, like the burning and cactus bindings right after them: each
			// resolution constructs a new object, so no two consumers share one. The same classes
			// are bound again as IComponent below, and that yields separate instances.
			Bind<ISingleplayerBreath>().To<SingleplayerBreath>();
			Bind<ISingleplayerBurning>().To<SingleplayerBurning>();
			Bind<ICactusCollision>().To<CactusCollision>();
			// The food, consume-item and recipe services are kernel-wide singletons, so every
			// consumer in the session sees the same objects and the same state.
			Bind<ISingleplayerFoodService>().To<SingleplayerFoodService>().InSingletonScope();
			Bind<ISingleplayerConsumeItemService>().To<SingleplayerConsumeItemService>().InSingletonScope();
			Bind<ISingleplayerRecipesFactory>().To<SingleplayerRecipesFactory>().InSingletonScope();
			// Each mob interface maps to its class with transient scope. Every spawn or load that
			// resolves ICow, for example, receives a new Cow, so mobs of one kind never share a
			// single object.
			Bind<ICalf>().To<Calf>();
			Bind<IRabbit>().To<Rabbit>();
			Bind<IRabbitChild>().To<RabbitChild>();
			Bind<IOcelot>().To<Ocelot>();
			Bind<IOcelotKitten>().To<OcelotKitten>();
			Bind<IChick>().To<Chick>();
			Bind<IChicken>().To<Chicken>();
			Bind<ICow>().To<Cow>();
			Bind<IDog>().To<Dog>();
			Bind<IFoal>().To<Foal>();
			Bind<IHorse>().To<Horse>();
			Bind<ILamb>().To<Lamb>();
			Bind<IPig>().To<Pig>();
			Bind<IPiglet>().To<Piglet>();
			Bind<IPumpkinHead>().To<PumpkinHead>();
			Bind<ISheep>().To<Sheep>();
			Bind<ISpider>().To<Spider>();
			Bind<ITurkey>().To<Turkey>();
			Bind<IWolf>().To<Wolf>();
			Bind<IWolfling>().To<Wolfling>();
			Bind<IZombie>().To<Zombie>();
			Bind<IZombiePigman>().To<ZombiePigman>();
			Bind<IZombiePigmanBaby>().To<ZombiePigmanBaby>();
			Bind<ISkeleton>().To<Skeleton>();
			Bind<IBlaze>().To<Blaze>();
			Bind<ICreeper>().To<Creeper>();
			Bind<IZombieBaby>().To<ZombieBaby>();
			Bind<ISlime>().To<Slime>();
			Bind<IWitch>().To<Witch>();
			Bind<IEnderman>().To<Enderman>();
			Bind<ISingleplayerLightning>().To<SingleplayerLightning>();
			Bind<ISilverfish>().To<Silverfish>();
			Bind<IGhast>().To<Ghast>();
			Bind<IIronGolem>().To<IronGolem>();
			// The binding is named with the GameMode.Singleplayer string, so a caller that
			// resolves by that name gets this singleton even where other ITimeController bindings
			// exist.
			Bind<ITimeController>().To<SingleplayerTimeController>().InSingletonScope().Named(GameMode.Singleplayer.ToString());
			// The creative and survival players are separate singletons, one of each per kernel.
			// Any state held on them therefore persists across every resolution until the kernel
			// is disposed.
			Bind<ICreativeSingleplayerPlayer>().To<CreativeSingleplayerPlayer>().InSingletonScope();
			Bind<ISurvivalSingleplayerPlayer>().To<SurvivalSingleplayerPlayer>().InSingletonScope();
			// The player factory and player holder are singletons as well, so all code asking for
			// them shares one factory and one holder.
			Bind<ISingleplayerPlayerFactory>().To<SingleplayerPlayerFactory>().InSingletonScope();
			Bind<ISingleplayerPlayerHolder>().To<SingleplayerPlayerHolder>().InSingletonScope();
			// The class is qualified from the Planet namespace because its namespace ends in the
			// same name as the class, and the full path names the type without ambiguity.
			Bind<IUpdateBlockService>().To<Service.Singleplayer.UpdateBlockService.UpdateBlockService>().InSingletonScope();
			Bind<ISingleplayerPutBlockService>().To<SingleplayerPutBlockService>().InSingletonScope();
			Bind<IMobGeneratorService>().To<MobGeneratorService>().InSingletonScope();
			Bind<ICreativeSingleplayerServer>().To<CreativeSingleplayerServer>().InSingletonScope();
			Bind<ISurvivalSingleplayerServer>().To<SurvivalSingleplayerServer>().InSingletonScope();
			Bind<ISingleplayerFallingBlocksService>().To<SingleplayerFallingBlocksService>().InSingletonScope();
			// Each falling block resolved here is a new object, while the falling-blocks service
			// bound above it is a singleton shared by the whole session.
			Bind<ISingleplayerFallingBlock>().To<SingleplayerFallingBlock>();
			// PutBlock has two bindings under the same name. Only the metadata entry separates
			// creative from survival; it is keyed by the GameMode.Singleplayer string and holds a
			// GameType. A resolver must constrain on that metadata, or the named request matches
			// both bindings.
			Bind<IBaseActionProcess>().To<CreativePutBlockProcess>().InSingletonScope().Named(pMessage.Type.PutBlock.ToString()).WithMetadata(GameMode.Singleplayer.ToString(), GameType.SingleplayerCreative);
			Bind<IBaseActionProcess>().To<SurvivalPutBlockProcess>().InSingletonScope().Named(pMessage.Type.PutBlock.ToString()).WithMetadata(GameMode.Singleplayer.ToString(), GameType.SingleplayerSurvival);
			// PunchBlock follows the same pattern: the creative and survival hand processors share
			// the name and differ only in their GameType metadata.
			Bind<IBaseActionProcess>().To<CreativeHandActionProcessor>().InSingletonScope().Named(pMessage.Type.PunchBlock.ToString()).WithMetadata(GameMode.Singleplayer.ToString(), GameType.SingleplayerCreative);
			Bind<IBaseActionProcess>().To<SurvivalHandActionProcessor>().InSingletonScope().Named(pMessage.Type.PunchBlock.ToString()).WithMetadata(GameMode.Singleplayer.ToString(), GameType.SingleplayerSurvival);
			// The processors from here through Respawn carry a name but no GameType metadata,
			// unlike the PutBlock, PunchBlock and UseBlock pairs. Each of those message types
			// therefore has exactly one binding and one singleton, keyed by the pMessage.Type
			// member's ToString.
			Bind<IBaseActionProcess>().To<EntityCommandActionProcess>().InSingletonScope().Named(pMessage.Type.EntityCommand.ToString());
			Bind<IBaseActionProcess>().To<ApplyItemToBlockProcess>().InSingletonScope().Named(pMessage.Type.ApplyItemToBlock.ToString());
			Bind<IBaseActionProcess>().To<MoveInventoryItemProcess>().InSingletonScope().Named(pMessage.Type.Inventory.ToString());
			Bind<IBaseActionProcess>().To<ChangeArmorProcess>().InSingletonScope().Named(pMessage.Type.CElementArmor.ToString());
			Bind<IBaseActionProcess>().To<ApplyItemToEntityProcess>().InSingletonScope().Named(pMessage.Type.ApplyItemToEntity.ToString());
			Bind<IBaseActionProcess>().To<ShootActionProcess>().InSingletonScope().Named(pMessage.Type.Shoot.ToString());
			// One class handles both the close and the open message. Because these are two
			// bindings, they yield two separate singletons, one per name, since Ninject caches
			// singleton instances per binding.
			Bind<IBaseActionProcess>().To<OpenCloseBlockEntityProcess>().InSingletonScope().Named(pMessage.Type.CloseBlockEntity.ToString());
			Bind<IBaseActionProcess>().To<OpenCloseBlockEntityProcess>().InSingletonScope().Named(pMessage.Type.OpenBlockEntity.ToString());
			Bind<IBaseActionProcess>().To<PickItemProcess>().InSingletonScope().Named(pMessage.Type.PickItem.ToString());
			Bind<IBaseActionProcess>().To<DropItemProcess>().InSingletonScope().Named(pMessage.Type.DropItem.ToString());
			Bind<IBaseActionProcess>().To<CraftItemProcess>().InSingletonScope().Named(pMessage.Type.CraftItem.ToString());
			Bind<IBaseActionProcess>().To<HitEntityProcess>().InSingletonScope().Named(pMessage.Type.HitEntity.ToString());
			Bind<IBaseActionProcess>().To<ConsumeHandItemProcess>().InSingletonScope().Named(pMessage.Type.ConsumeHandItem.ToString());
			Bind<IBaseActionProcess>().To<FallDownProcess>().InSingletonScope().Named(pMessage.Type.FallDown.ToString());
			Bind<IBaseActionProcess>().To<RespawnProcess>().InSingletonScope().Named(pMessage.Type.Respawn.ToString());
			// UseBlock repeats the PutBlock pattern: two same-named bindings, split by GameType
			// metadata under the GameMode.Singleplayer key.
			Bind<IBaseActionProcess>().To<CreativeUseBlockProcess>().InSingletonScope().Named(pMessage.Type.UseBlock.ToString()).WithMetadata(GameMode.Singleplayer.ToString(), GameType.SingleplayerCreative);
			Bind<IBaseActionProcess>().To<SurvivalUseBlockProcess>().InSingletonScope().Named(pMessage.Type.UseBlock.ToString()).WithMetadata(GameMode.Singleplayer.ToString(), GameType.SingleplayerSurvival);
			Bind<ISingleplayerTileEntityFactory>().To<SingleplayerTileEntityFactory>().InSingletonScope();
			// The status effect service is one shared instance. The individual effects it may hand
			// out are bound further down as transient, named objects.
			Bind<IStatusEffectService>().To<StatusEffectService>().InSingletonScope();
			Bind<ISingleplayerEntityFactory>().To<SingleplayerEntityFactory>().InSingletonScope();
			Bind<IDamageSourceLibrary>().To<DamageSourceLibrary>().InSingletonScope();
			// Breeding and age are transient here. Both are bound again as IComponent for
			// IAgeableEntity chains, which gives separate instances from these.
			Bind<ISingleplayerBreeding>().To<SingleplayerBreeding>();
			Bind<ISingleplayerAge>().To<SingleplayerAge>();
			Bind<IWeatherService>().To<WeatherService>().InSingletonScope();
			// Each status effect is resolved by its pStatusEffectType name and is transient. An
			// effect object applied to one entity is therefore never the same instance as one on
			// another entity. An effect type with no line here has no IStatusEffect binding under
			// its name.
			Bind<IStatusEffect>().To<PoisonEffect>().Named(pStatusEffectType.Poison.ToString());
			Bind<IStatusEffect>().To<StrengthStatusEffect>().Named(pStatusEffectType.Strength.ToString());
			Bind<IStatusEffect>().To<AbsorptionStatusEffect>().Named(pStatusEffectType.Absorption.ToString());
			Bind<IStatusEffect>().To<DamageResistStatusEffect>().Named(pStatusEffectType.DamageResistance.ToString());
			Bind<IStatusEffect>().To<RegenerationEffect>().Named(pStatusEffectType.Regeneration.ToString());
			Bind<IStatusEffect>().To<HungerEffect>().Named(pStatusEffectType.Hunger.ToString());
			Bind<IStatusEffect>().To<HealingStatusEffect>().Named(pStatusEffectType.InstantHealing.ToString());
			Bind<IStatusEffect>().To<HarmingStatusEffect>().Named(pStatusEffectType.InstantHarming.ToString());
			Bind<IStatusEffect>().To<NightVisionStatusEffect>().Named(pStatusEffectType.NightVision.ToString());
			Bind<IStatusEffect>().To<InvisibilityStatusEffect>().Named(pStatusEffectType.Invisibility.ToString());
			Bind<IStatusEffect>().To<SwiftnessStatusEffect>().Named(pStatusEffectType.Swiftness.ToString());
			Bind<IStatusEffect>().To<SlownessStatusEffect>().Named(pStatusEffectType.Slowness.ToString());
			Bind<IStatusEffect>().To<LeapingStatusEffect>().Named(pStatusEffectType.Leaping.ToString());
			Bind<IStatusEffect>().To<WeaknessStatusEffect>().Named(pStatusEffectType.Weakness.ToString());
			Bind<IStatusEffect>().To<FireResistStatusEffect>().Named(pStatusEffectType.FireResistance.ToString());
			Bind<IStatusEffect>().To<WaterBreathStatusEffect>().Named(pStatusEffectType.WaterBreath.ToString());
			Bind<IStatusEffect>().To<NauseaStatusEffect>().Named(pStatusEffectType.Nausea.ToString());
			// Mob generators are singletons keyed by EntityType name. Rabbit, Slime and Zombie get
			// dedicated classes with no constructor argument.
			Bind<IMobGenerator>().To<RabbitGenerator>().InSingletonScope().Named(EntityType.Rabbit.ToString());
			Bind<IMobGenerator>().To<SlimeGenerator>().InSingletonScope().Named(EntityType.Slime.ToString());
			Bind<IMobGenerator>().To<ZombieGenerator>().InSingletonScope().Named(EntityType.Zombie.ToString());
			// ZombiePigmanGenerator also receives its entity type through the constructor argument
			// named type, the same way the default generator below does.
			Bind<IMobGenerator>().To<ZombiePigmanGenerator>().InSingletonScope().Named(EntityType.ZombiePigman.ToString()).WithConstructorArgument("type", EntityType.ZombiePigman);
			// DefaultMobGenerator is bound once per entity type, and Ninject keeps a separate
			// singleton for each binding. The Cow name yields a generator built with
			// EntityType.Cow, and the Pig name yields a different instance built with
			// EntityType.Pig. The value reaches the constructor only through a parameter named
			// type.
			Bind<IMobGenerator>().To<DefaultMobGenerator>().InSingletonScope().Named(EntityType.Cow.ToString()).WithConstructorArgument("type", EntityType.Cow);
			Bind<IMobGenerator>().To<DefaultMobGenerator>().InSingletonScope().Named(EntityType.Pig.ToString()).WithConstructorArgument("type", EntityType.Pig);
			Bind<IMobGenerator>().To<DefaultMobGenerator>().InSingletonScope().Named(EntityType.Sheep.ToString()).WithConstructorArgument("type", EntityType.Sheep);
			Bind<IMobGenerator>().To<DefaultMobGenerator>().InSingletonScope().Named(EntityType.Spider.ToString()).WithConstructorArgument("type", EntityType.Spider);
			Bind<IMobGenerator>().To<DefaultMobGenerator>().InSingletonScope().Named(EntityType.Creeper.ToString()).WithConstructorArgument("type", EntityType.Creeper);
			Bind<IMobGenerator>().To<DefaultMobGenerator>().InSingletonScope().Named(EntityType.Chicken.ToString()).WithConstructorArgument("type", EntityType.Chicken);
			Bind<IMobGenerator>().To<DefaultMobGenerator>().InSingletonScope().Named(EntityType.Chick.ToString()).WithConstructorArgument("type", EntityType.Chick);
			Bind<IMobGenerator>().To<DefaultMobGenerator>().InSingletonScope().Named(EntityType.Skeleton.ToString()).WithConstructorArgument("type", EntityType.Skeleton);
			Bind<IMobGenerator>().To<DefaultMobGenerator>().InSingletonScope().Named(EntityType.ZombieBaby.ToString()).WithConstructorArgument("type", EntityType.ZombieBaby);
			Bind<IMobGenerator>().To<DefaultMobGenerator>().InSingletonScope().Named(EntityType.Witch.ToString()).WithConstructorArgument("type", EntityType.Witch);
			Bind<IMobGenerator>().To<DefaultMobGenerator>().InSingletonScope().Named(EntityType.Blaze.ToString()).WithConstructorArgument("type", EntityType.Blaze);
			Bind<IMobGenerator>().To<DefaultMobGenerator>().InSingletonScope().Named(EntityType.Enderman.ToString()).WithConstructorArgument("type", EntityType.Enderman);
			Bind<IMobGenerator>().To<DefaultMobGenerator>().InSingletonScope().Named(EntityType.Ocelot.ToString()).WithConstructorArgument("type", EntityType.Ocelot);
			Bind<IMobGenerator>().To<DefaultMobGenerator>().InSingletonScope().Named(EntityType.OcelotKitten.ToString()).WithConstructorArgument("type", EntityType.OcelotKitten);
			Bind<IMobGenerator>().To<DefaultMobGenerator>().InSingletonScope().Named(EntityType.Ghast.ToString()).WithConstructorArgument("type", EntityType.Ghast);
			Bind<IMobGenerator>().To<DefaultMobGenerator>().InSingletonScope().Named(EntityType.Silverfish.ToString()).WithConstructorArgument("type", EntityType.Silverfish);
			Bind<IMobGenerator>().To<DefaultMobGenerator>().InSingletonScope().Named(EntityType.Wolf.ToString()).WithConstructorArgument("type", EntityType.Wolf);
			// Entity types without a line in this list have no IMobGenerator binding under their
			// name, so a named lookup for them finds nothing.
			Bind<IMobGenerator>().To<DefaultMobGenerator>().InSingletonScope().Named(EntityType.IronGolem.ToString()).WithConstructorArgument("type", EntityType.IronGolem);
			// The infinity variants are bound to InfinityStatusEffect rather than IStatusEffect.
			// That lets them reuse the same four pStatusEffectType names without colliding with
			// the ordinary effects above. They are transient.
			Bind<InfinityStatusEffect>().To<InfinityInvisibilityStatusEffect>().Named(pStatusEffectType.Invisibility.ToString());
			Bind<InfinityStatusEffect>().To<InfinityRegenerationStatusEffect>().Named(pStatusEffectType.Regeneration.ToString());
			Bind<InfinityStatusEffect>().To<InfinityStrengthStatusEffect>().Named(pStatusEffectType.Strength.ToString());
			Bind<InfinityStatusEffect>().To<InfinitySwiftnessStatusEffect>().Named(pStatusEffectType.Swiftness.ToString());
			// Entity processors are singletons keyed by EntityType name, and Cow and Sheep have
			// dedicated classes.
			Bind<IEntityProcessor>().To<CowProcessor>().InSingletonScope().Named(EntityType.Cow.ToString());
			Bind<IEntityProcessor>().To<SheepProcessor>().InSingletonScope().Named(EntityType.Sheep.ToString());
			// FeedEntityProcessor is bound under five adult type names, from Pig through Chicken.
			// Each binding keeps its own singleton, so the Pig and Wolf processors share code but
			// not instance state.
			Bind<IEntityProcessor>().To<FeedEntityProcessor>().InSingletonScope().Named(EntityType.Pig.ToString());
			Bind<IEntityProcessor>().To<FeedEntityProcessor>().InSingletonScope().Named(EntityType.Ocelot.ToString());
			Bind<IEntityProcessor>().To<FeedEntityProcessor>().InSingletonScope().Named(EntityType.Wolf.ToString());
			Bind<IEntityProcessor>().To<FeedEntityProcessor>().InSingletonScope().Named(EntityType.Rabbit.ToString());
			Bind<IEntityProcessor>().To<FeedEntityProcessor>().InSingletonScope().Named(EntityType.Chicken.ToString());
			// ChildProcessor is bound the same way under seven young type names, from Piglet
			// through Wolfling, which gives seven separate singleton instances.
			Bind<IEntityProcessor>().To<ChildProcessor>().InSingletonScope().Named(EntityType.Piglet.ToString());
			Bind<IEntityProcessor>().To<ChildProcessor>().InSingletonScope().Named(EntityType.Calf.ToString());
			Bind<IEntityProcessor>().To<ChildProcessor>().InSingletonScope().Named(EntityType.Lamb.ToString());
			Bind<IEntityProcessor>().To<ChildProcessor>().InSingletonScope().Named(EntityType.RabbitChild.ToString());
			Bind<IEntityProcessor>().To<ChildProcessor>().InSingletonScope().Named(EntityType.Chick.ToString());
			Bind<IEntityProcessor>().To<ChildProcessor>().InSingletonScope().Named(EntityType.OcelotKitten.ToString());
			Bind<IEntityProcessor>().To<ChildProcessor>().InSingletonScope().Named(EntityType.Wolfling.ToString());
			// The bed, fishing, tile-entity, physics, explosion, splash, tick and neighbor-check
			// services are all kernel-wide singletons.
			Bind<IBedService>().To<BedService>().InSingletonScope();
			Bind<IFishingService>().To<FishingService>().InSingletonScope();
			Bind<ITileEntityService>().To<TileEntityService>().InSingletonScope();
			Bind<IEntityPhysicsService>().To<EntityPhysicsService>().InSingletonScope();
			Bind<IExplosionService>().To<ExplosionService>().InSingletonScope();
			Bind<ISplashService>().To<SplashService>().InSingletonScope();
			Bind<ITickBlocksService>().To<TickBlocksService>().InSingletonScope();
			Bind<ICheckNeighborService>().To<CheckNeighborService>().InSingletonScope();
			// This binding is named with the GameMode.Singleplayer string, like the time
			// controller, so lookups by that name pick the singleplayer offset service.
			Bind<ICoordinatesOffsetService>().To<SingleplayerCoordinatesOffsetService>().InSingletonScope().Named(GameMode.Singleplayer.ToString());
			// The random position generator is transient, so each consumer gets its own instance.
			Bind<IRandomPositionGenerator>().To<RandomPositionGenerator>();
			// AI tasks are transient. Every mob that asks for an IEntityAIWander, for example,
			// gets its own task object, so one mob's task state is held apart from another's.
			Bind<IEntityAIBeg>().To<EntityAIBeg>();
			Bind<IEntityAIOwnerHurtByTarget>().To<EntityAIOwnerHurtByTarget>();
			Bind<IEntityAIOwnerHurtTarget>().To<EntityAIOwnerHurtTarget>();
			Bind<IEntityAITargetNonTamed>().To<EntityAITargetNonTamed>();
			Bind<IEntityAIOcelotSit>().To<EntityAIOcelotSit>();
			Bind<IEntityAISit>().To<EntityAISit>();
			Bind<IEntityAIFollowOwner>().To<EntityAIFollowOwner>();
			Bind<IEntityAITakeBlock>().To<EntityAITakeBlock>();
			Bind<IEntityAIPlaceBlock>().To<EntityAIPlaceBlock>();
			Bind<IEntityAIPanic>().To<EntityAIPanic>();
			Bind<IEntityAISwimming>().To<EntityAISwimming>();
			Bind<IEntityAIMate>().To<EntityAIMate>();
			Bind<IEntityAIEatGrass>().To<EntityAIEatGrass>();
			Bind<IEntityAIWander>().To<EntityAIWander>();
			Bind<IEntityAIAvoidEntity>().To<EntityAIAvoidEntity>();
			Bind<IEntityAIRaidFarm>().To<EntityAIRaidFarm>();
			Bind<IEntityAICreeperExplosion>().To<EntityAICreeperExplosion>();
			Bind<IEntityAISlimeFloat>().To<EntityAISlimeFloat>();
			Bind<IEntityAIRandomFace>().To<EntityAIRandomFace>();
			Bind<IEntityAIHop>().To<EntityAIHop>();
			Bind<ISlimeAIAttack>().To<SlimeAIAttack>();
			Bind<IEntityAIFindPlayer>().To<EntityAIFindPlayer>();
			Bind<IEntityAIWatchClosest>().To<EntityAIWatchClosest>();
			Bind<IEntityAILookIdle>().To<EntityAILookIdle>();
			Bind<IEntityAITempt>().To<EntityAITempt>();
			// Senses are transient as well, so each consumer receives its own EntitySenses.
			Bind<IEntitySenses>().To<EntitySenses>();
			Bind<IEntityAILeapAtTarget>().To<EntityAILeapAtTarget>();
			Bind<IEntityAIHurtByTarget>().To<EntityAIHurtByTarget>();
			Bind<IEntityAIHurtByAggressor>().To<EntityAIHurtByAggressor>();
			Bind<IEntityAITargetAggressor>().To<EntityAITargetAggressor>();
			Bind<IEntityAIFleeSun>().To<EntityAIFleeSun>();
			Bind<IEntityAIRestrictSun>().To<EntityAIRestrictSun>();
			Bind<IEntityAINearestAttackableTarget>().To<EntityAINearestAttackableTarget>();
			Bind<IEntityAIMoveTowardsRestriction>().To<EntityAIMoveTowardsRestriction>();
			Bind<IEntityAIAttackOnCollide>().To<EntityAIAttackOnCollide>();
			Bind<IEntityAINearestAttackableTargetByLightLevel>().To<EntityAINearestAttackableTargetByLightLevel>();
			Bind<IEntityAIDoorInteract>().To<EntityAIDoorInteract>();
			Bind<IEntityAIBreakDoor>().To<EntityAIBreakDoor>();
			Bind<IEntityAIFollowParent>().To<EntityAIFollowParent>();
			Bind<IEntityAIArrowAttack>().To<EntityAIArrowAttack>();
			Bind<IEntityAIHideInStone>().To<EntityAIHideInStone>();
			Bind<IEntityAISummonSilverfish>().To<EntityAISummonSilverfish>();
			Bind<IWitchAIPotionsAttack>().To<WitchAIPotionsAttack>();
			Bind<IWitchAIStatusEffects>().To<WitchAIStatusEffects>();
			Bind<IGhastAIFireballAttack>().To<GhastAIFireballAttack>();
			Bind<IGhastAILookAround>().To<GhastAILookAround>();
			Bind<IGhastAIRandomFly>().To<GhastAIRandomFly>();
			Bind<IBlazeAIFireballAttack>().To<BlazeAIFireballAttack>();
			// Persisting entities goes through one shared service.
			Bind<IPersistEntityService>().To<PersistEntityService>().InSingletonScope();
			Bind<IEntityAIMoveTowardsTarget>().To<EntityAiMoveTowardsTarget>();
			// The NBT file service, autosaver, chunk provider and AI task factory are singletons,
			// one each per kernel.
			Bind<INbtFileService>().To<NbtFileService>().InSingletonScope();
			Bind<IAutoSaver>().To<AutoSaver>().InSingletonScope();
			Bind<ISingleplayerChunkProvider>().To<SingleplayerChunkProvider>().InSingletonScope();
			Bind<IMobAITaskFactory>().To<MobAITaskFactory>().InSingletonScope();
			// Tile entity processors for the furnace and the brewing stand are keyed by
			// pBlockEntityType names.
			Bind<ITileEntityProcessor>().To<FurnaceEntityProcessor>().InSingletonScope().Named(pBlockEntityType.Furnace.ToString());
			Bind<ITileEntityProcessor>().To<BrewingStandEntityProcessor>().InSingletonScope().Named(pBlockEntityType.Brewing.ToString());
			// The inventory processor uses the literal "Inventory" instead of an enum name, so
			// callers must pass that exact string.
			Bind<ITileEntityProcessor>().To<InventoryEntityProcessor>().InSingletonScope().Named("Inventory");
			// These are seven IApplyToBlock bindings with no name or condition. A multi-injection
			// such as IEnumerable<IApplyToBlock> receives all seven singletons, while a request
			// for a single IApplyToBlock finds them ambiguous.
			Bind<IApplyToBlock>().To<ApplyToolsToGround>().InSingletonScope();
			Bind<IApplyToBlock>().To<ApplyFlintAndSteel>().InSingletonScope();
			Bind<IApplyToBlock>().To<ApplyBucketAndBottle>().InSingletonScope();
			Bind<IApplyToBlock>().To<ApplyBoneMeal>().InSingletonScope();
			Bind<IApplyToBlock>().To<ApplyDye>().InSingletonScope();
			Bind<IApplyToBlock>().To<ApplyArrow>().InSingletonScope();
			Bind<IApplyToBlock>().To<ApplyArmor>().InSingletonScope();
			// This is the default, transient compositor for living entities.
			Bind<ILivingEntityCompositor>().To<LivingEntityCompositor>();
			// For injections that Ninject matches to IMob, this conditional binding supplies
			// CompositorWithoutDuplication instead. Conditional bindings take precedence over the
			// unconditional one above.
			Bind<ILivingEntityCompositor>().To<CompositorWithoutDuplication>().WhenInjectedInto<IMob>();
			// Every IComponent binding is gated by WhenAnyAnchestorInjectInto, so it applies only
			// when some request in the current chain asked for a service assignable to the given
			// type. A consumer that receives components as a collection gets every binding whose
			// condition holds.
			Bind<IComponent>().To<StatusEffectFactory>().When(WhenAnyAnchestorInjectInto<ILivingEntity>);
			// The zombie, zombie pigman, skeleton and spider share UndeadStatusEffectFactory. Each
			// line is a separate binding keyed on a different ancestor service.
			Bind<IComponent>().To<UndeadStatusEffectFactory>().When(WhenAnyAnchestorInjectInto<IZombie>);
			Bind<IComponent>().To<UndeadStatusEffectFactory>().When(WhenAnyAnchestorInjectInto<IZombiePigman>);
			Bind<IComponent>().To<UndeadStatusEffectFactory>().When(WhenAnyAnchestorInjectInto<ISkeleton>);
			Bind<IComponent>().To<UndeadStatusEffectFactory>().When(WhenAnyAnchestorInjectInto<ISpider>);
			Bind<IComponent>().To<WitchStatusEffectFactory>().When(WhenAnyAnchestorInjectInto<IWitch>);
			// The cactus, burning and breath components apply under any ILivingEntity ancestor and
			// are transient. Each entity therefore gets its own instances, distinct from the
			// objects of the same classes bound to their own interfaces above.
			Bind<IComponent>().To<CactusCollision>().When(WhenAnyAnchestorInjectInto<ILivingEntity>);
			Bind<IComponent>().To<SingleplayerBurning>().When(WhenAnyAnchestorInjectInto<ILivingEntity>);
			Bind<IComponent>().To<SingleplayerBreath>().When(WhenAnyAnchestorInjectInto<ILivingEntity>);
			// Water push is limited to request chains that pass through IMob.
			Bind<IComponent>().To<WaterPush>().When(WhenAnyAnchestorInjectInto<IMob>);
			// Age and breeding components attach only when an IAgeableEntity is in the chain.
			Bind<IComponent>().To<SingleplayerAge>().When(WhenAnyAnchestorInjectInto<IAgeableEntity>);
			Bind<IComponent>().To<SingleplayerBreeding>().When(WhenAnyAnchestorInjectInto<IAgeableEntity>);
			// Water damage is attached only for chains that pass through IEnderman.
			Bind<IComponent>().To<SingleplayerWaterDamage>().When(WhenAnyAnchestorInjectInto<IEnderman>);
			// The tame component is attached for chains that pass through ITameableEntity.
			Bind<IComponent>().To<SingleplayerTame>().When(WhenAnyAnchestorInjectInto<ITameableEntity>);
			// Hunger is attached as a transient component under the survival player. It is
			// therefore a different object from the ISingleplayerHunger singleton bound at the top
			// of Load.
			Bind<IComponent>().To<SingleplayerHunger>().When(WhenAnyAnchestorInjectInto<ISurvivalSingleplayerPlayer>);
			// The inventory is a conditional singleton. Every IComponent request beneath
			// ISurvivalSingleplayerPlayer yields the same inventory, constructed with the
			// SingleplayerSurvival string as its type argument.
			Bind<IComponent>().To<SingleplayerInventory>().When(WhenAnyAnchestorInjectInto<ISurvivalSingleplayerPlayer>).InSingletonScope().WithConstructorArgument("type", GameType.SingleplayerSurvival.ToString());
			// The creative player gets a second, separate singleton of the same class, built with
			// the SingleplayerCreative string, so the two game types never share an inventory
			// object.
			Bind<IComponent>().To<SingleplayerInventory>().When(WhenAnyAnchestorInjectInto<ICreativeSingleplayerPlayer>).InSingletonScope().WithConstructorArgument("type", GameType.SingleplayerCreative.ToString());
			// Difficulty and the put-block mob spawner are single shared instances.
			Bind<IGameDifficulty>().To<GameDifficulty>().InSingletonScope();
			Bind<IPutBlockMobSpawner>().To<PutBlockMobSpawner>().InSingletonScope();
			// Only one IMobPatternChecker is bound, the iron golem checker, so a request for the
			// interface gets that class.
			Bind<IMobPatternChecker>().To<IronGolemPatternChecker>().InSingletonScope();
			Bind<IBiomeLibrary>().To<BiomeLibrary>().InSingletonScope();
			// Each biome binding builds one singleton of its class, configured through three named
			// constructor arguments. The (byte) cast fixes the boxed value's type, and
			// reflection-based activation does not convert it, so the value must match the
			// parameter type exactly.
			Bind<IBiomeGenBase>().To<BiomeGenOcean>().InSingletonScope().Named(BiomeType.Ocean.ToString()).WithConstructorArgument("id", (byte)0).WithConstructorArgument("baseHeight", -1f).WithConstructorArgument("heightVariation", 0.1f);
			// Ocean and DeepOcean share BiomeGenOcean but are distinct singletons. One is built
			// with id 0, baseHeight -1 and heightVariation 0.1; the other has id 24, baseHeight
			// -1.8 and the same variation.
			Bind<IBiomeGenBase>().To<BiomeGenOcean>().InSingletonScope().Named(BiomeType.DeepOcean.ToString()).WithConstructorArgument("id", (byte)24).WithConstructorArgument("baseHeight", -1.8f).WithConstructorArgument("heightVariation", 0.1f);
			Bind<IBiomeGenBase>().To<BiomeGenRiver>().InSingletonScope().Named(BiomeType.River.ToString()).WithConstructorArgument("id", (byte)7).WithConstructorArgument("baseHeight", -0.5f).WithConstructorArgument("heightVariation", 0f);
			Bind<IBiomeGenBase>().To<BiomeGenPlains>().InSingletonScope().Named(BiomeType.Plains.ToString()).WithConstructorArgument("id", (byte)1).WithConstructorArgument("baseHeight", 0.125f).WithConstructorArgument("heightVariation", 0.05f);
			// Ids above 127, such as 129 here, still fit because a byte ranges from 0 to 255. A
			// constant above 255 would fail to compile under this cast.
			Bind<IBiomeGenBase>().To<BiomeGenSunflowersPlains>().InSingletonScope().Named(BiomeType.SunflowerPlains.ToString()).WithConstructorArgument("id", (byte)129).WithConstructorArgument("baseHeight", 0.125f).WithConstructorArgument("heightVariation", 0.05f);
			Bind<IBiomeGenBase>().To<BiomeGenDesert>().InSingletonScope().Named(BiomeType.Desert.ToString()).WithConstructorArgument("id", (byte)2).WithConstructorArgument("baseHeight", 0.125f).WithConstructorArgument("heightVariation", 0.05f);
			// Desert, DesertHills and DesertM reuse one class and differ only in id and the two
			// height arguments.
			Bind<IBiomeGenBase>().To<BiomeGenDesert>().InSingletonScope().Named(BiomeType.DesertHills.ToString()).WithConstructorArgument("id", (byte)17).WithConstructorArgument("baseHeight", 0.45f).WithConstructorArgument("heightVariation", 0.3f);
			Bind<IBiomeGenBase>().To<BiomeGenDesert>().InSingletonScope().Named(BiomeType.DesertM.ToString()).WithConstructorArgument("id", (byte)130).WithConstructorArgument("baseHeight", 0.225f).WithConstructorArgument("heightVariation", 0.25f);
			Bind<IBiomeGenBase>().To<BiomeGenSavanna>().InSingletonScope().Named(BiomeType.Savanna.ToString()).WithConstructorArgument("id", (byte)35).WithConstructorArgument("baseHeight", 0.125f).WithConstructorArgument("heightVariation", 0.05f);
			Bind<IBiomeGenBase>().To<BiomeGenSwamp>().InSingletonScope().Named(BiomeType.Swamp.ToString()).WithConstructorArgument("id", (byte)6).WithConstructorArgument("baseHeight", -0.2f).WithConstructorArgument("heightVariation", 0.1f);
			Bind<IBiomeGenBase>().To<BiomeGenSwamp>().InSingletonScope().Named(BiomeType.SwampM.ToString()).WithConstructorArgument("id", (byte)134).WithConstructorArgument("baseHeight", -0.1f).WithConstructorArgument("heightVariation", 0.3f);
			// SavannaM and PlateauM share BiomeGenSavannaMutated, with different ids and heights
			// passed to each.
			Bind<IBiomeGenBase>().To<BiomeGenSavannaMutated>().InSingletonScope().Named(BiomeType.SavannaM.ToString()).WithConstructorArgument("id", (byte)163).WithConstructorArgument("baseHeight", 0.3625f).WithConstructorArgument("heightVariation", 1.225f);
			Bind<IBiomeGenBase>().To<BiomeGenSavannaMutated>().InSingletonScope().Named(BiomeType.PlateauM.ToString()).WithConstructorArgument("id", (byte)164).WithConstructorArgument("baseHeight", 1.05f).WithConstructorArgument("heightVariation", 1.21250010f);
			// BiomeGenMesa takes two extra booleans, flagA and flagB. The six mesa bindings vary
			// them together with the heights; for example, MesaBryce passes true and false, and
			// MesaPlateauF passes false and true.
			Bind<IBiomeGenBase>().To<BiomeGenMesa>().InSingletonScope().Named(BiomeType.Mesa.ToString()).WithConstructorArgument("id", (byte)37).WithConstructorArgument("baseHeight", 0.125f).WithConstructorArgument("heightVariation", 0.05f).WithConstructorArgument("flagA", false).WithConstructorArgument("flagB", false);
			Bind<IBiomeGenBase>().To<BiomeGenMesa>().InSingletonScope().Named(BiomeType.MesaBryce.ToString()).WithConstructorArgument("id", (byte)165).WithConstructorArgument("baseHeight", 0.125f).WithConstructorArgument("heightVariation", 0.05f).WithConstructorArgument("flagA", true).WithConstructorArgument("flagB", false);
			Bind<IBiomeGenBase>().To<BiomeGenMesa>().InSingletonScope().Named(BiomeType.MesaPlateauF.ToString()).WithConstructorArgument("id", (byte)38).WithConstructorArgument("baseHeight", 1.5f).WithConstructorArgument("heightVariation", 0.025f).WithConstructorArgument("flagA", false).WithConstructorArgument("flagB", true);
			Bind<IBiomeGenBase>().To<BiomeGenMesa>().InSingletonScope().Named(BiomeType.MesaPlateauFM.ToString()).WithConstructorArgument("id", (byte)166).WithConstructorArgument("baseHeight", 0.45f).WithConstructorArgument("heightVariation", 0.3f).WithConstructorArgument("flagA", false).WithConstructorArgument("flagB", true);
			Bind<IBiomeGenBase>().To<BiomeGenMesa>().InSingletonScope().Named(BiomeType.MesaPlateauM.ToString()).WithConstructorArgument("id", (byte)167).WithConstructorArgument("baseHeight", 0.45f).WithConstructorArgument("heightVariation", 0.3f).WithConstructorArgument("flagA", false).WithConstructorArgument("flagB", false);
			Bind<IBiomeGenBase>().To<BiomeGenMesa>().InSingletonScope().Named(BiomeType.MesaPlateau.ToString()).WithConstructorArgument("id", (byte)39).WithConstructorArgument("baseHeight", 1.5f).WithConstructorArgument("heightVariation", 0.025f).WithConstructorArgument("flagA", false).WithConstructorArgument("flagB", false);
			// Plateau reuses BiomeGenSavanna with the plateau heights 1.5 and 0.025 instead of
			// having a class of its own.
			Bind<IBiomeGenBase>().To<BiomeGenSavanna>().InSingletonScope().Named(BiomeType.Plateau.ToString()).WithConstructorArgument("id", (byte)36).WithConstructorArgument("baseHeight", 1.5f).WithConstructorArgument("heightVariation", 0.025f);
			Bind<IBiomeGenBase>().To<BiomeGenBeach>().InSingletonScope().Named(BiomeType.Beach.ToString()).WithConstructorArgument("id", (byte)16).WithConstructorArgument("baseHeight", 0f).WithConstructorArgument("heightVariation", 0.025f);
			Bind<IBiomeGenBase>().To<BiomeGenBeach>().InSingletonScope().Named(BiomeType.ColdBeach.ToString()).WithConstructorArgument("id", (byte)26).WithConstructorArgument("baseHeight", 0f).WithConstructorArgument("heightVariation", 0.025f);
			Bind<IBiomeGenBase>().To<BiomeGenStoneBeach>().InSingletonScope().Named(BiomeType.StoneBeach.ToString()).WithConstructorArgument("id", (byte)25).WithConstructorArgument("baseHeight", 0.1f).WithConstructorArgument("heightVariation", 0.8f);
			Bind<IBiomeGenBase>().To<BiomeGenForest>().InSingletonScope().Named(BiomeType.Forest.ToString()).WithConstructorArgument("id", (byte)4).WithConstructorArgument("baseHeight", 0.1f).WithConstructorArgument("heightVariation", 0.2f);
			Bind<IBiomeGenBase>().To<BiomeGenForest>().InSingletonScope().Named(BiomeType.ForestHills.ToString()).WithConstructorArgument("id", (byte)18).WithConstructorArgument("baseHeight", 0.45f).WithConstructorArgument("heightVariation", 0.3f);
			// BirchForest and BirchForestHills share a class, and the M variants use
			// BiomeGenBirchForestM.
			Bind<IBiomeGenBase>().To<BiomeGenBirchForest>().InSingletonScope().Named(BiomeType.BirchForest.ToString()).WithConstructorArgument("id", (byte)27).WithConstructorArgument("baseHeight", 0.1f).WithConstructorArgument("heightVariation", 0.2f);
			Bind<IBiomeGenBase>().To<BiomeGenBirchForest>().InSingletonScope().Named(BiomeType.BirchForestHills.ToString()).WithConstructorArgument("id", (byte)28).WithConstructorArgument("baseHeight", 0.45f).WithConstructorArgument("heightVariation", 0.3f);
			Bind<IBiomeGenBase>().To<BiomeGenBirchForestM>().InSingletonScope().Named(BiomeType.BirchForestM.ToString()).WithConstructorArgument("id", (byte)155).WithConstructorArgument("baseHeight", 0.1f).WithConstructorArgument("heightVariation", 0.2f);
			Bind<IBiomeGenBase>().To<BiomeGenBirchForestM>().InSingletonScope().Named(BiomeType.BirchForestMHills.ToString()).WithConstructorArgument("id", (byte)156).WithConstructorArgument("baseHeight", 0.55f).WithConstructorArgument("heightVariation", 0.5f);
			Bind<IBiomeGenBase>().To<BiomeGenRoofedForest>().InSingletonScope().Named(BiomeType.RoofedForest.ToString()).WithConstructorArgument("id", (byte)29).WithConstructorArgument("baseHeight", 0.1f).WithConstructorArgument("heightVariation", 0.2f);
			Bind<IBiomeGenBase>().To<BiomeGenRoofedForest>().InSingletonScope().Named(BiomeType.RoofedForestM.ToString()).WithConstructorArgument("id", (byte)157).WithConstructorArgument("baseHeight", 0.2f).WithConstructorArgument("heightVariation", 0.4f);
			Bind<IBiomeGenBase>().To<BiomeGenFlowerForest>().InSingletonScope().Named(BiomeType.FlowerForest.ToString()).WithConstructorArgument("id", (byte)132).WithConstructorArgument("baseHeight", 0.1f).WithConstructorArgument("heightVariation", 0.4f);
			Bind<IBiomeGenBase>().To<BiomeGenTaiga>().InSingletonScope().Named(BiomeType.Taiga.ToString()).WithConstructorArgument("id", (byte)5).WithConstructorArgument("baseHeight", 0.2f).WithConstructorArgument("heightVariation", 0.2f);
			Bind<IBiomeGenBase>().To<BiomeGenTaiga>().InSingletonScope().Named(BiomeType.TaigaHills.ToString()).WithConstructorArgument("id", (byte)19).WithConstructorArgument("baseHeight", 0.45f).WithConstructorArgument("heightVariation", 0.3f);
			Bind<IBiomeGenBase>().To<BiomeGenTaiga>().InSingletonScope().Named(BiomeType.TaigaM.ToString()).WithConstructorArgument("id", (byte)133).WithConstructorArgument("baseHeight", 0.3f).WithConstructorArgument("heightVariation", 0.4f);
			Bind<IBiomeGenBase>().To<BiomeGenMegaTaiga>().InSingletonScope().Named(BiomeType.MegaTaiga.ToString()).WithConstructorArgument("id", (byte)32).WithConstructorArgument("baseHeight", 0.2f).WithConstructorArgument("heightVariation", 0.2f);
			Bind<IBiomeGenBase>().To<BiomeGenMegaTaiga>().InSingletonScope().Named(BiomeType.MegaTaigaHills.ToString()).WithConstructorArgument("id", (byte)33).WithConstructorArgument("baseHeight", 0.45f).WithConstructorArgument("heightVariation", 0.3f);
			Bind<IBiomeGenBase>().To<BiomeGenMegaSpurceTaiga>().InSingletonScope().Named(BiomeType.MegaSpurceTaiga.ToString()).WithConstructorArgument("id", (byte)160).WithConstructorArgument("baseHeight", 0.2f).WithConstructorArgument("heightVariation", 0.2f);
			Bind<IBiomeGenBase>().To<BiomeGenMegaSpurceTaiga>().InSingletonScope().Named(BiomeType.MegaSpurceTaigaHills.ToString()).WithConstructorArgument("id", (byte)161).WithConstructorArgument("baseHeight", 0.2f).WithConstructorArgument("heightVariation", 0.2f);
			Bind<IBiomeGenBase>().To<BiomeGenColdTaiga>().InSingletonScope().Named(BiomeType.ColdTaiga.ToString()).WithConstructorArgument("id", (byte)30).WithConstructorArgument("baseHeight", 0.2f).WithConstructorArgument("heightVariation", 0.2f);
			Bind<IBiomeGenBase>().To<BiomeGenColdTaiga>().InSingletonScope().Named(BiomeType.ColdTaigaHills.ToString()).WithConstructorArgument("id", (byte)31).WithConstructorArgument("baseHeight", 0.45f).WithConstructorArgument("heightVariation", 0.3f);
			Bind<IBiomeGenBase>().To<BiomeGenColdTaigaM>().InSingletonScope().Named(BiomeType.ColdTaigaM.ToString()).WithConstructorArgument("id", (byte)158).WithConstructorArgument("baseHeight", 0.2f).WithConstructorArgument("heightVariation", 0.2f);
			Bind<IBiomeGenBase>().To<BiomeGenJungle>().InSingletonScope().Named(BiomeType.Jungle.ToString()).WithConstructorArgument("id", (byte)21).WithConstructorArgument("baseHeight", 0.1f).WithConstructorArgument("heightVariation", 0.2f);
			Bind<IBiomeGenBase>().To<BiomeGenJungleEdge>().InSingletonScope().Named(BiomeType.JungleEdgeM.ToString()).WithConstructorArgument("id", (byte)151).WithConstructorArgument("baseHeight", 0.1f).WithConstructorArgument("heightVariation", 0.2f);
			Bind<IBiomeGenBase>().To<BiomeGenJungleEdge>().InSingletonScope().Named(BiomeType.JungleEdge.ToString()).WithConstructorArgument("id", (byte)23).WithConstructorArgument("baseHeight", 0.2f).WithConstructorArgument("heightVariation", 0.4f);
			Bind<IBiomeGenBase>().To<BiomeGenJungle>().InSingletonScope().Named(BiomeType.JungleHills.ToString()).WithConstructorArgument("id", (byte)22).WithConstructorArgument("baseHeight", 0.45f).WithConstructorArgument("heightVariation", 0.3f);
			Bind<IBiomeGenBase>().To<BiomeGenJungle>().InSingletonScope().Named(BiomeType.JungleM.ToString()).WithConstructorArgument("id", (byte)149).WithConstructorArgument("baseHeight", 0.2f).WithConstructorArgument("heightVariation", 0.4f);
			Bind<IBiomeGenBase>().To<BiomeGenIcePlains>().InSingletonScope().Named(BiomeType.IcePlains.ToString()).WithConstructorArgument("id", (byte)12).WithConstructorArgument("baseHeight", 0.125f).WithConstructorArgument("heightVariation", 0.05f);
			Bind<IBiomeGenBase>().To<BiomeGenSnow>().InSingletonScope().Named(BiomeType.IceMountains.ToString()).WithConstructorArgument("id", (byte)13).WithConstructorArgument("baseHeight", 0.45f).WithConstructorArgument("heightVariation", 0.3f);
			Bind<IBiomeGenBase>().To<BiomeGenIcePlainsSpikes>().InSingletonScope().Named(BiomeType.IcePlainsSpikes.ToString()).WithConstructorArgument("id", (byte)140).WithConstructorArgument("baseHeight", 0.425f).WithConstructorArgument("heightVariation", 0.45f);
			// The extreme hills variants are split between BiomeGenExtremeHills and
			// BiomeGenExtremeHillsM, with each binding named by its own BiomeType.
			Bind<IBiomeGenBase>().To<BiomeGenExtremeHills>().InSingletonScope().Named(BiomeType.ExtremeHill.ToString()).WithConstructorArgument("id", (byte)3).WithConstructorArgument("baseHeight", 1f).WithConstructorArgument("heightVariation", 0.5f);
			Bind<IBiomeGenBase>().To<BiomeGenExtremeHills>().InSingletonScope().Named(BiomeType.ExtremeJungleHills.ToString()).WithConstructorArgument("id", (byte)20).WithConstructorArgument("baseHeight", 0.8f).WithConstructorArgument("heightVariation", 0.3f);
			Bind<IBiomeGenBase>().To<BiomeGenExtremeHills>().InSingletonScope().Named(BiomeType.ExtremeHillPlusM.ToString()).WithConstructorArgument("id", (byte)162).WithConstructorArgument("baseHeight", 1f).WithConstructorArgument("heightVariation", 0.5f);
			Bind<IBiomeGenBase>().To<BiomeGenExtremeHillsM>().InSingletonScope().Named(BiomeType.ExtremeHillPlus.ToString()).WithConstructorArgument("id", (byte)34).WithConstructorArgument("baseHeight", 1f).WithConstructorArgument("heightVariation", 0.5f);
			Bind<IBiomeGenBase>().To<BiomeGenExtremeHillsM>().InSingletonScope().Named(BiomeType.ExtremeHillM.ToString()).WithConstructorArgument("id", (byte)131).WithConstructorArgument("baseHeight", 1f).WithConstructorArgument("heightVariation", 0.5f);
			// Decorators are singletons named by DecoratorType members, so a lookup by one of
			// those names always returns the same decorator object.
			Bind<IDecorator>().To<SnowDecorator>().InSingletonScope().Named(DecoratorType.Snow.ToString());
			Bind<IDecorator>().To<GrassDecorator>().InSingletonScope().Named(DecoratorType.Grass.ToString());
			Bind<IDecorator>().To<FlowerDecorator>().InSingletonScope().Named(DecoratorType.Flower.ToString());
			Bind<IDecorator>().To<CactusDecorator>().InSingletonScope().Named(DecoratorType.Cactus.ToString());
			Bind<IDecorator>().To<StandardTreeDecorator>().InSingletonScope().Named(DecoratorType.StandardTree.ToString());
			Bind<IDecorator>().To<MegaJungleTreeDecorator>().InSingletonScope().Named(DecoratorType.MegaJungle.ToString());
			// BirchDecorator is bound twice, with the isMega argument false for Birch and true for
			// MegaBirch, which gives two separately configured singletons.
			Bind<IDecorator>().To<BirchDecorator>().InSingletonScope().Named(DecoratorType.Birch.ToString()).WithConstructorArgument("isMega", false);
			Bind<IDecorator>().To<BirchDecorator>().InSingletonScope().Named(DecoratorType.MegaBirch.ToString()).WithConstructorArgument("isMega", true);
			// MegaPineTreeDecorator works the same way, with isSpurce false for MegaPineTree and
			// true for MegaSpurceTree.
			Bind<IDecorator>().To<MegaPineTreeDecorator>().InSingletonScope().Named(DecoratorType.MegaPineTree.ToString()).WithConstructorArgument("isSpurce", false);
			Bind<IDecorator>().To<MegaPineTreeDecorator>().InSingletonScope().Named(DecoratorType.MegaSpurceTree.ToString()).WithConstructorArgument("isSpurce", true);
			Bind<IDecorator>().To<HugeMushroomDecorator>().InSingletonScope().Named(DecoratorType.HugeMushroom.ToString());
			Bind<IDecorator>().To<HighTreeDecorator>().InSingletonScope().Named(DecoratorType.HighTree.ToString());
			Bind<IDecorator>().To<CanopyTreeDecorator>().InSingletonScope().Named(DecoratorType.CanopyTree.ToString());
			Bind<IDecorator>().To<ShrubTreeDecorator>().InSingletonScope().Named(DecoratorType.ShrubTree.ToString());
			Bind<IDecorator>().To<WorldGenMinable>().InSingletonScope().Named(DecoratorType.Mineable.ToString());
			Bind<IDecorator>().To<SavannaTreeDecorator>().InSingletonScope().Named(DecoratorType.SavannaTree.ToString());
			Bind<IDecorator>().To<DeadBushDecorator>().InSingletonScope().Named(DecoratorType.DeadBush.ToString());
			Bind<IDecorator>().To<SugarCaneDecorator>().InSingletonScope().Named(DecoratorType.SugarCane.ToString());
			Bind<IDecorator>().To<MushroomDecorator>().InSingletonScope().Named(DecoratorType.Mushroom.ToString());
			Bind<IDecorator>().To<WorldGenDoublePlants>().InSingletonScope().Named(DecoratorType.DoublePlants.ToString());
			Bind<IDecorator>().To<IceSpikeDecorator>().InSingletonScope().Named(DecoratorType.IceSpikes.ToString());
			Bind<IDecorator>().To<IcePathDecorator>().InSingletonScope().Named(DecoratorType.IcePath.ToString());
			Bind<IDecoratorFactory>().To<DecoratorFactory>().InSingletonScope();
			// Unlike the singleton NBT file service, the file processor is transient, so each
			// resolution gets a new processor.
			Bind<INbtFileProcessor>().To<NbtFileProcessor>();
			Bind<IMapGenerator>().To<MapGenerator>().InSingletonScope();
			// Tile entities are transient and named by TileEntityType, so every chest, furnace,
			// brewing stand or cauldron that is resolved gets its own object.
			Bind<ISingleplayerTileEntity>().To<SingleplayerChestTileEntity>().Named(TileEntityType.Chest.ToString());
			Bind<ISingleplayerTileEntity>().To<SingleplayerFurnaceTileEntity>().Named(TileEntityType.Furnace.ToString());
			Bind<ISingleplayerTileEntity>().To<SingleplayerBrewingStandTileEntity>().Named(TileEntityType.Brewing.ToString());
			Bind<ISingleplayerTileEntity>().To<SingleplayerCauldronTileEntity>().Named(TileEntityType.Cauldron.ToString());
			// Dropped items, TNT, projectiles and the fishing hook are transient, so each thrown,
			// fired or dropped object is a new instance.
			Bind<ISingleplayerDroppableItem>().To<SingleplayerDroppableItem>();
			Bind<ISingleplayerTNT>().To<SingleplayerTNT>();
			Bind<ISingleplayerArrow>().To<SingleplayerArrow>();
			Bind<ISingleplayerProjectileEntity>().To<SingleplayerProjectileEntity>();
			Bind<ISingleplayerEgg>().To<SingleplayerEgg>();
			Bind<ISingleplayerSnowball>().To<SingleplayerSnowball>();
			Bind<ISingleplayerFireball>().To<SingleplayerFireball>();
			Bind<ISingleplayerGhastFireball>().To<SingleplayerGhastFireball>();
			Bind<ISingleplayerSplashPotion>().To<SingleplayerSplashPotion>();
			Bind<IFishingHook>().To<FishingHook>();
			// The map seed holder, chunk processor, level, saved chunks and chunk content provider
			// are singletons. All chunk code in a session therefore sees one level and one seed
			// holder.
			Bind<IMapSeedHolder>().To<MapSeedHolder>().InSingletonScope();
			Bind<IChunkProcessor>().To<ChunkProcessor>().InSingletonScope();
			Bind<ILevel>().To<Level>().InSingletonScope();
			Bind<ISavedChunks>().To<SavedChunks>().InSingletonScope();
			Bind<IChunkContentProvider>().To<SingleplayerChunkContentProvider>().InSingletonScope();
			// With this open-generic binding, any IProcessFactory<T> resolves to a
			// ProcessFactory<T>, with one cached instance per closed type T.
			Bind(typeof(IProcessFactory<>)).To(typeof(ProcessFactory<>)).InSingletonScope();
			// For IApplyToBlock, Ninject chooses this closed binding to ApplyBlockFactory over the
			// open-generic one, because it ranks bindings without open generic parameters ahead.
			Bind<IProcessFactory<IApplyToBlock>>().To(typeof(ApplyBlockFactory)).InSingletonScope();
			// IProcessActionService is built by CreateProcessActionService under three conditions:
			// an ancestor named with either singleplayer GameType string, or
			// ISingleplayerController in the chain. All three use the same method, so each
			// resolves the one LocalProcessActionService.
			Bind<IProcessActionService>().ToMethod(CreateProcessActionService).WhenAnyAnchestorNamed(GameType.SingleplayerSurvival.ToString());
			Bind<IProcessActionService>().ToMethod(CreateProcessActionService).WhenAnyAnchestorNamed(GameType.SingleplayerCreative.ToString());
			// This condition uses the helper below, so it holds wherever any request in the chain
			// asked for ISingleplayerController.
			Bind<IProcessActionService>().ToMethod(CreateProcessActionService).When(WhenAnyAnchestorInjectInto<ISingleplayerController>);
			// This self-binding is the single concrete instance that the three
			// IProcessActionService bindings above hand out.
			Bind<LocalProcessActionService>().ToSelf().InSingletonScope();
			// When the controller is resolved through ISingleplayerController, its own
			// IProcessActionService dependency meets the condition above, since that interface
			// sits in the request chain.
			Bind<ISingleplayerController>().To<SingleplayerController>().InSingletonScope();
		}

		/// <summary>
		/// This asks the kernel directly for LocalProcessActionService and ignores the request's
		/// own target and conditions. TryGet yields null instead of throwing when the type cannot
		/// be resolved; with the self-binding in Load, it returns that shared singleton.
		/// </summary>
		private static IProcessActionService CreateProcessActionService(Ninject.Activation.IContext context)
		{
			return context.Kernel.TryGet<LocalProcessActionService>();
		}

		/// <summary>
		/// This is a binding condition that walks from the current request up through ParentRequest
		/// and returns true at the first request whose requested service is assignable to T. For
		/// example, take an IComponent requested while Ninject builds an IWitch. The IComponent
		/// request itself fails for T = IWitch, and its parent, the IWitch request, then matches.
		/// </summary>
		private static bool WhenAnyAnchestorInjectInto<T>(Ninject.Activation.IRequest request)
		{
			// The check compares against request.Service, the type that was asked for, rather than
			// the concrete class being built. A chain that entered only through an interface
			// unrelated to T does not match.
			if (typeof (T).IsAssignableFrom (request.Service))
			{
				return true;
			}
			// The recursion stops at the root request, whose ParentRequest is null, so its depth
			// equals the length of the request chain.
			if (request.ParentRequest != null)
			{
				return WhenAnyAnchestorInjectInto<T> (request.ParentRequest);
			}
			// This is reached only after every request in the chain failed the check, so the
			// binding is skipped for this request.
			return false;
		}
	}
}
