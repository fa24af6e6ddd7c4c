/*
 * Protobuf-net message with a single email string under tag 1.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pResetPasswordAction")]
	public partial class pResetPasswordAction : IExtensible
	{
		/// <summary>
		/// Starts empty; an empty email equals the declared default and is not written, so the
		/// receiver sees the field as absent.
		/// </summary>
		private string _email = "";
		[ProtoMember(1, Name = @"email")]
		[DefaultValue("")]
		public string email
		{
			get { return _email; }
			set { _email = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
