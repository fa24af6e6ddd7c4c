/*
 * Converts a server block placement into a BlockInfo. TDLBlockParser extracts the in-chunk
 * position from block_index and the type and data bytes from block_tdl, and the result goes to the
 * service with the placing user's id.
 */
using Planet.Model.Map.Block;
using Planet.Model.Network.Protobuf.Elements;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class PutBlockEvent : ProtoEvent
	{
		readonly pPutBlockEvent _event;


		public PutBlockEvent(pMessage message) : base(message)
		{
			if (message.put_block_event != null)
				this._event = message.put_block_event;
		}

		public override pMessage.Type EventType
		{
			get { return pMessage.Type.PUT_BLOCK_EVENT; }
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			Tools.Map.Vector3i blockPos = global::Planet.Model.Network.Protobuf.Elements.TDLBlockParser.ExtractPosition(_event.block_index);

			byte blockType = global::Planet.Model.Network.Protobuf.Elements.TDLBlockParser.ExtractType(_event.block_tdl);

			byte blockData = global::Planet.Model.Network.Protobuf.Elements.TDLBlockParser.ExtractData(_event.block_tdl);

			BlockInfo block = new BlockInfo
			{
				x = (short)blockPos.X,
                y = (short)blockPos.Y,
				z = (short)blockPos.Z,
				chunkX = _event.chunk_position.x,
				chunkZ = _event.chunk_position.z,
				BlockData = blockData,
				blockType = blockType
			};

			// user_id is cast to int for the service call.
			processEventService.ProcessPutBlockEvent(block, (int)_event.user_id);
		}
	}
}
