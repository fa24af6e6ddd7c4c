/*
 * Sends a chat message to one friend, addressed by a long friend_id; the message starts as an
 * empty string.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pFriendChatAction")]
	public partial class pFriendChatAction : IExtensible
	{
		/// <summary>
		/// In pFriendChatEvent the same message arrives paired with source_user_id instead of
		/// friend_id.
		/// </summary>
		private long _friend_id;
		[ProtoMember(1, Name = @"friend_id", DataFormat = DataFormat.TwosComplement)]
		public long friend_id
		{
			get { return _friend_id; }
			set { _friend_id = value; }
		}

		private string _message = "";
		[ProtoMember(2, Name = @"message")]
		[DefaultValue("")]
		public string message
		{
			get { return _message; }
			set { _message = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
