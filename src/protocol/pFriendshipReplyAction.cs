/*
 * Answers a friendship request for target_user_id with an accept flag. Because the flag defaults
 * to false, a message without tag 2 reads as not accepted; pFriendshipReplyEvent carries the
 * answer with a pUserInfo instead of an id.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pFriendshipReplyAction")]
	public partial class pFriendshipReplyAction : IExtensible
	{
		private long _target_user_id;
		[ProtoMember(1, Name = @"target_user_id", DataFormat = DataFormat.TwosComplement)]
		public long target_user_id
		{
			get { return _target_user_id; }
			set { _target_user_id = value; }
		}

		private bool _is_accepted;
		[ProtoMember(2, Name = @"is_accepted")]
		public bool is_accepted
		{
			get { return _is_accepted; }
			set { _is_accepted = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
