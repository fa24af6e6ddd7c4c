/*
 * Combines a user's info with a friendship status, as used in friend lists and updates; an unset
 * status reads as PENDING, the enum's zero value.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pFriend")]
	public partial class pFriend : IExtensible
	{
		private pUserInfo _info;
		[ProtoMember(1, Name = @"info")]
		public pUserInfo info
		{
			get { return _info; }
			set { _info = value; }
		}

		private pFriendStatus _status;
		[ProtoMember(2, Name = @"status")]
		public pFriendStatus status
		{
			get { return _status; }
			set { _status = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
