/*
 * Wraps one pLoginCredentials at tag 1. When the credentials are null they are left out and read
 * back as null.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pLoginAction")]
	public partial class pLoginAction : IExtensible
	{
		private pLoginCredentials _login_credentials;
		[ProtoMember(1, Name = @"login_credentials")]
		public pLoginCredentials login_credentials
		{
			get { return _login_credentials; }
			set { _login_credentials = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
