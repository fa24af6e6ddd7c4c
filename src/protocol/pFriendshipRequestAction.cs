/*
 * Asks to befriend the user with the given long id; pFriendshipRequestEvent is its counterpart and
 * carries the other side as a pUserInfo instead of an id.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pFriendshipRequestAction")]
	public partial class pFriendshipRequestAction : IExtensible
	{
		private long _target_user_id;
		[ProtoMember(1, Name = @"target_user_id", DataFormat = DataFormat.TwosComplement)]
		public long target_user_id
		{
			get { return _target_user_id; }
			set { _target_user_id = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
