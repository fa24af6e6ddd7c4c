/*
 * Message carrying an updated pUserAccount as field 1. The reference stays null if the field is
 * never set or received.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pUserAccountUpdatedEvent")]
	public partial class pUserAccountUpdatedEvent : IExtensible
	{
		private pUserAccount _user_account;
		[ProtoMember(1, Name = @"user_account")]
		public pUserAccount user_account
		{
			get { return _user_account; }
			set { _user_account = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
