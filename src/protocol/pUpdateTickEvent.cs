/*
 * Message announcing a tick as a long in field 1, encoded as a varint. If the field is never set,
 * tick reads as 0.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pUpdateTickEvent")]
	public partial class pUpdateTickEvent : IExtensible
	{
		private long _tick;
		[ProtoMember(1, Name = @"tick", DataFormat = DataFormat.TwosComplement)]
		public long tick
		{
			get { return _tick; }
			set { _tick = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
