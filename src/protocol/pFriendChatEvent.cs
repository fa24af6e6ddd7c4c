/*
 * Delivers a friend's chat message together with the long id of the sending user, at tags 1 and 2.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pFriendChatEvent")]
	public partial class pFriendChatEvent : IExtensible
	{
		private long _source_user_id;
		[ProtoMember(1, Name = @"source_user_id", DataFormat = DataFormat.TwosComplement)]
		public long source_user_id
		{
			get { return _source_user_id; }
			set { _source_user_id = value; }
		}

		/// <summary>
		/// Starts as an empty string rather than null, so readers can use message without a null
		/// check unless it is assigned null.
		/// </summary>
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
