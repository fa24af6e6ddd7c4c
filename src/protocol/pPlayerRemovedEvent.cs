/*
 * Announces a player's removal by 64-bit user id alone, as field one. The id is a plain varint, so
 * a negative id would take ten bytes.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pPlayerRemovedEvent")]
	public partial class pPlayerRemovedEvent : IExtensible
	{
		private long _user_id;
		[ProtoMember(1, Name = @"user_id", DataFormat = DataFormat.TwosComplement)]
		public long user_id
		{
			get { return _user_id; }
			set { _user_id = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
