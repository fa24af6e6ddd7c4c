/*
 * Protobuf message carrying the old and the new password as strings in fields 1 and 2.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pChangePasswordAction")]
	public partial class pChangePasswordAction : IExtensible
	{
		/// <summary>
		/// Both strings start empty, matching their DefaultValue, so an unsent field reads as an
		/// empty string rather than null.
		/// </summary>
		private string _old_password = "";
		[ProtoMember(1, Name = @"old_password")]
		[DefaultValue("")]
		public string old_password
		{
			get { return _old_password; }
			set { _old_password = value; }
		}

		private string _new_password = "";
		[ProtoMember(2, Name = @"new_password")]
		[DefaultValue("")]
		public string new_password
		{
			get { return _new_password; }
			set { _new_password = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
