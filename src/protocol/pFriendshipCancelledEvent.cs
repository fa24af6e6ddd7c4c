/*
 * Tells a receiver that a friendship was cancelled, naming the other user through a pUserInfo that
 * is null until it is set or deserialized.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pFriendshipCancelledEvent")]
	public partial class pFriendshipCancelledEvent : IExtensible
	{
		private pUserInfo _source;
		[ProtoMember(1, Name = @"source")]
		public pUserInfo source
		{
			get { return _source; }
			set { _source = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
