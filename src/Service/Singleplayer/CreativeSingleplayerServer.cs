/*
 * Runs the singleplayer server in creative mode. It passes every dependency unchanged to
 * SingleplayerServer and overrides only two properties: survival is reported as off and the game
 * type as singleplayer creative. It keeps no state of its own, so all behaviour apart from those
 * two answers comes from the base class.
 */
using System;
using Planet.Controller;
using Planet.Controller.Environment;
using Planet.Enums;
using Planet.Service.Network;
using Planet.Controller.Map;
using Planet.Model.Map;
using Planet.Model.Map.Item;
using Planet.Model.Options;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Model.Singleplayer.Food;
using Planet.Model.Singleplayer.Map;
using Planet.Model.Singleplayer.StatusEffects;
using Planet.Service.Map;
using Planet.Service.Options;
using Planet.Service.Singleplayer.ActionProcessor;
using Planet.Service.Singleplayer.ChunkContent.Generator;
using Planet.Service.Singleplayer.MobGenerator;
using Planet.Service.Singleplayer.Physics;
using Planet.Service.Singleplayer.TickBlocksService;
using Planet.Service.Singleplayer.UpdateBlockService;
using Planet.Service.Singleplayer.Weather;
using Planet.Service.Tools;

namespace Planet.Service.Singleplayer
{
	public class CreativeSingleplayerServer : SingleplayerServer, ICreativeSingleplayerServer
	{
		/// <summary>
		/// Arguments are forwarded positionally, so the order in the base call must match the base
		/// constructor's parameter order exactly.
		/// </summary>
		public CreativeSingleplayerServer(IProcessActionService processActionService
                                          , IProcessEventService processEventService
										  , IOptionsService optionsService
                                          , IMap map
                                          , ISingleplayerChunkEventService singleplayerChunkEventService
                                          , IItemStackFactory itemStackFactory
                                          , IThreadController threadController
                                          , IMapController mapController
		                                  , IMobGeneratorService mobGeneratorService
										  , INbtFileService nbtFileService
		                                  , ISingleplayerChunkProvider singleplayerChunkProvider
										  , ISingleplayerPlayerFactory singleplayerPlayerFactory
		                                  , ITileEntityService tileEntityService
		                                  , IEntityPhysicsService entityPhysicsService
		                                  , ITickBlocksService tickBlocksService
		                                  , IAccount account
		                                  , ISingleplayerEntityFactory singleplayerEntityFactory
		                                  , IMapSeedHolder mapSeedHolder
		                                  , IProcessFactory<IBaseActionProcess> processFactory
		                                  , IEnvironmentController environmentController
		                                  , IMapGenerator mapGenerator
		                                  , IPersistEntityService persistEntityService
		                                  , IAutoSaver autoSaver
		                                  , IProcessFactory<IMobGenerator> mobGeneratorFactory
		                                  , IBedService bedService
		                                  , IBlockDecoratorSet blockDecoratorSet
		                                  , ISingleplayerFoodService foodService
		                                  , IStatusEffectService statusEffectService
		                                  , IExplosionService explosionService
		                                  , ISplashService splashService
		                                  , IWeatherService weatherService
		                                  , IUpdateBlockService updateBlockService
                                          ,ISingleplayerFallingBlocksService fallingBlocksService 
										  , IToolsService toolsService

        )
			: base(processActionService, processEventService, optionsService,
								  map, singleplayerChunkEventService, itemStackFactory, threadController,
								  mapController, mobGeneratorService, nbtFileService,
								  singleplayerChunkProvider, singleplayerPlayerFactory, tileEntityService,
								  entityPhysicsService, tickBlocksService, account, singleplayerEntityFactory,
								  mapSeedHolder, processFactory, environmentController, mapGenerator,
								  persistEntityService, autoSaver, mobGeneratorFactory, bedService,
								  blockDecoratorSet, foodService, statusEffectService, explosionService,
								  splashService, weatherService, updateBlockService, fallingBlocksService, toolsService)
		{
		}

		/// <summary>
		/// Always false, telling the base class this session is not survival.
		/// </summary>
		protected override bool IsSurvival {
			get {
				return false;
			}
		}

		protected override GameType Type
		{
			get
			{
				// Identifies the session as singleplayer creative to the base class.
				return GameType.SingleplayerCreative;
			}
		}
	}
}
