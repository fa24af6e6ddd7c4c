/*
 * Protobuf-net message that wraps one nested pRegisterCredentials message under tag 1 and declares
 * no other fields.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pRegisterAction")]
	public partial class pRegisterAction : IExtensible
	{
		/// <summary>
		/// Null until set; a null nested message is not written, and a decoded message without tag
		/// 1 leaves it null.
		/// </summary>
		private pRegisterCredentials _register_credentials;
		[ProtoMember(1, Name = @"register_credentials")]
		public pRegisterCredentials register_credentials
		{
			get { return _register_credentials; }
			set { _register_credentials = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
