/*
 * Protobuf-net message whose only field is a repeated list of pRentedChunk messages under tag 1.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pRentedChunksEvent")]
	public partial class pRentedChunksEvent : IExtensible
	{
		/// <summary>
		/// No setter: decoding appends to this list, and an empty list writes nothing for tag 1.
		/// </summary>
		private readonly List<pRentedChunk> _rented_chunks = new List<pRentedChunk>();
		[ProtoMember(1, Name = @"rented_chunks")]
		public List<pRentedChunk> rented_chunks
		{
			get { return _rented_chunks; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
