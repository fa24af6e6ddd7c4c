/*
 * Protobuf-net message pairing an ActionError code (tag 1) with a repeated list of pChunkPosition
 * entries named subscribed_chunks (tag 2).
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pSubscribeChunksFailedEvent")]
	public partial class pSubscribeChunksFailedEvent : IExtensible
	{
		private ActionError _error_code;
		[ProtoMember(1, Name = @"error_code")]
		public ActionError error_code
		{
			get { return _error_code; }
			set { _error_code = value; }
		}

		/// <summary>
		/// Readonly and never null; each position is written as a separate nested message under tag
		/// 2.
		/// </summary>
		private readonly List<pChunkPosition> _subscribed_chunks = new List<pChunkPosition>();
		[ProtoMember(2, Name = @"subscribed_chunks")]
		public List<pChunkPosition> subscribed_chunks
		{
			get { return _subscribed_chunks; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
