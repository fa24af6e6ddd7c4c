/*
 * Protobuf-net message wrapping one nested pProtocolSettings message under tag 1.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pSetupProtocolSucceededEvent")]
	public partial class pSetupProtocolSucceededEvent : IExtensible
	{
		/// <summary>
		/// Null unless assigned; a decoded message without tag 1 keeps it null, and a null value is
		/// not written.
		/// </summary>
		private pProtocolSettings _protocol_settings;
		[ProtoMember(1, Name = @"protocol_settings")]
		public pProtocolSettings protocol_settings
		{
			get { return _protocol_settings; }
			set { _protocol_settings = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
