/*
 * Pairs a chat message with its source player in a protobuf-net message. source is null until it
 * is assigned or read from the wire, while message starts as an empty string.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pChatEvent")]
	public partial class pChatEvent : IExtensible
	{
		private pPlayer _source;
		[ProtoMember(1, Name = @"source")]
		public pPlayer source
		{
			get { return _source; }
			set { _source = value; }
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
