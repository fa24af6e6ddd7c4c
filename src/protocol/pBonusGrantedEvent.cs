/*
 * Protobuf message reporting that a bonus was granted: its kind in field 1 and the amount as a
 * 64-bit integer in field 2.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pBonusGrantedEvent")]
	public partial class pBonusGrantedEvent : IExtensible
	{
		private pBonusType _type;
		[ProtoMember(1, Name = @"type")]
		public pBonusType type
		{
			get { return _type; }
			set { _type = value; }
		}

		/// <summary>
		/// Sent as a plain varint through TwosComplement, so a negative amount would take ten bytes
		/// on the wire.
		/// </summary>
		private long _amount;
		[ProtoMember(2, Name = @"amount", DataFormat = DataFormat.TwosComplement)]
		public long amount
		{
			get { return _amount; }
			set { _amount = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
