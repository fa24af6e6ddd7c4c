/*
 * Protobuf message asking to end a friendship with the player whose 64-bit id is in field 1.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pCancelFriendshipAction")]
	public partial class pCancelFriendshipAction : IExtensible
	{
		/// <summary>
		/// Defaults to 0 when not set.
		/// </summary>
		private long _friend_id;
		[ProtoMember(1, Name = @"friend_id", DataFormat = DataFormat.TwosComplement)]
		public long friend_id
		{
			get { return _friend_id; }
			set { _friend_id = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
