/*
 * Protobuf enum reporting how far chunk loading has got during a teleport, numbered 0 to 2.
 */
using ProtoBuf;

namespace protocol
{
	[ProtoContract(Name = @"TeleportChunkLoadState")]
	public enum TeleportChunkLoadState
	{
		[ProtoEnum(Name = @"FirstChunkLoaded")]
		FirstChunkLoaded = 0,
		[ProtoEnum(Name = @"AllChunkLoaded")]
		AllChunkLoaded = 1,
		[ProtoEnum(Name = @"NotAllChunksLoaded")]
		NotAllChunksLoaded = 2
	}
}
