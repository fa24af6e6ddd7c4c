/*
 * Request carrying the hotbar as a list of ints in repeated field 1, each encoded as a
 * two's-complement varint, so every negative entry costs ten bytes. The list is get-only, so
 * callers fill it in place.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pUpdateHotbarAction")]
	public partial class pUpdateHotbarAction : IExtensible
	{
		private readonly List<int> _hotbar = new List<int>();
		[ProtoMember(1, Name = @"hotbar", DataFormat = DataFormat.TwosComplement)]
		public List<int> hotbar
		{
			get { return _hotbar; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
