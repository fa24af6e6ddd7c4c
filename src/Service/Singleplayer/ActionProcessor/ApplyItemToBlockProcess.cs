/*
 * Handles an apply-item-to-block action by locating the target block and offering it to each
 * registered apply-to-block processor in turn.
 */
using System.Collections.Generic;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Network.Protobuf.Elements;
using Planet.Service.Network;
using Planet.Service.Singleplayer.ActionProcessor.ApplyToBlock;
using Planet.Tools.Map;
using protocol;
using Uniject.Interface;

namespace Planet.Service.Singleplayer.ActionProcessor
{
    public class ApplyItemToBlockProcess : BaseActionProcess
    {
        private readonly IMap _map;
        private IProcessFactory<IApplyToBlock> _processFactory;

        public ApplyItemToBlockProcess(IProcessEventService processEventService,
            IMap map,
            IProcessFactory<IApplyToBlock> processFactory) : base(processEventService)
        {
            _map = map;
            _processFactory = processFactory;
        }

        public override List<Vector2i> Process(ProtoAction action)
        {
            pApplyItemToBlockAction applyItemToBlockAction = action.Msg.apply_item_to_block_action;
            // block_index encodes the position within the chunk, while the chunk itself is
            // addressed by its x and z.
            Vector3i pos = TDLBlockParser.ExtractPosition(applyItemToBlockAction.block_index);
            Vector2i chunkPos = new Vector2i(applyItemToBlockAction.chunk_position.x, applyItemToBlockAction.chunk_position.z);
            BlockData data = _map.GetChunk(chunkPos).GetBlockData(pos);
            List<IApplyToBlock> processors = _processFactory.GetAllProcessors();
            // Processors are tried in the factory's order and the first whose TryApply succeeds
            // wins, so ordering decides which handler claims a block. Its output list is returned
            // as is.
            for (int i = 0; i < processors.Count; i++)
            {
                IApplyToBlock processor = processors[i];
                if (processor.TryApply(data, pos, chunkPos, out List<Vector2i> blocks))
                    return blocks;
            }

            // Null, not an empty list, signals that no processor applied.
            return null;
        }

        public override IList<IReleasable> Release()
        {
            IList<IReleasable> releases = base.Release();
            // The factory is handed to the caller for release and the field cleared, so Process
            // must not run after Release.
            releases.Add(_processFactory);
            _processFactory = null;
            return releases;
        }
    }
}
