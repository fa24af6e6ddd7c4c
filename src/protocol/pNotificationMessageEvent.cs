/*
 * Protobuf event holding one message string under tag 1; it starts empty, an empty message is
 * omitted on the wire, and a missing tag leaves it empty rather than null.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pNotificationMessageEvent")]
	public partial class pNotificationMessageEvent : IExtensible
	{
		private string _message = "";
		[ProtoMember(1, Name = @"message")]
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
