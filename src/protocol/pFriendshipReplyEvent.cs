/*
 * Delivers the answer to a friendship request: the source user's info and whether the request was
 * accepted. It mirrors pFriendshipReplyAction, with a pUserInfo in place of a bare id.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pFriendshipReplyEvent")]
	public partial class pFriendshipReplyEvent : IExtensible
	{
		private pUserInfo _source;
		[ProtoMember(1, Name = @"source")]
		public pUserInfo source
		{
			get { return _source; }
			set { _source = value; }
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
