/*
 * Treats using a block in survival play as eating it. The chunk position and the packed block
 * index give a world position. The block id there is looked up in the food service with metadata
 * 0, and if status effects come back the player eats the block. No map change or event is issued
 * here, and Process returns null.
 */
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Model.Singleplayer.Food;
using Planet.Service.Network;
using Planet.Service.Singleplayer.ActionProcessor;
using Planet.Tools.Map;
using protocol;
using System.Collections.Generic;
using Planet.Model.Network.Protobuf.Elements;

namespace Planet.Service.SinglePlayer.ActionProcessor
{
	public class SurvivalUseBlockProcess : BaseActionProcess
	{
		private readonly ISurvivalSingleplayerPlayer _singleplayerPlayer;
		private readonly IMap _map;
		private readonly ISingleplayerFoodService _foodService;
        public SurvivalUseBlockProcess(
			IProcessEventService processEventService,
			ISingleplayerPlayerHolder singleplayerPlayerHolder,
			IMap map,
			ISingleplayerFoodService singleplayerFoodService
			)
			: base(processEventService)
		{
			// The cast throws InvalidCastException at construction if the holder's player is not a
			// survival player.
			_singleplayerPlayer = (ISurvivalSingleplayerPlayer)singleplayerPlayerHolder.Player;
			_map = map;
			_foodService = singleplayerFoodService;
		}

		public override List<Vector2i> Process(ProtoAction action)
		{
			pUseBlockAction useBlockAction = action.Msg.use_block_action;
			int blockIndex = useBlockAction.block_index;
			Vector3i worldPosition = Chunk.ToWorldPosition(
					new Vector2i(useBlockAction.chunk_position.x, useBlockAction.chunk_position.z),
					TDLBlockParser.ExtractPosition(blockIndex)
			);
			BlockData blockData = _map.GetBlockData(worldPosition);
			List<pStatusEffectType> statusEffect = _foodService.GetStatusEffect(blockData.Id, 0);
			// Only a null result skips eating. An empty list still calls Eat.
			if (statusEffect != null)
			{
				_singleplayerPlayer.Eat(blockData.Id, 0, statusEffect);
			}

			return null;
		}
	}
}
