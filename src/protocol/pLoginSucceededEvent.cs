/*
 * Reports a successful login with the pUserAccount (tag 1) and session_secret (tag 2).
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pLoginSucceededEvent")]
	public partial class pLoginSucceededEvent : IExtensible
	{
		private pUserAccount _user_account;
		[ProtoMember(1, Name = @"user_account")]
		public pUserAccount user_account
		{
			get { return _user_account; }
			set { _user_account = value; }
		}

		/// <summary>
		/// A signed 64-bit number, not a string. Written as a plain varint, a negative value costs
		/// ten bytes.
		/// </summary>
		private long _session_secret;
		[ProtoMember(2, Name = @"session_secret", DataFormat = DataFormat.TwosComplement)]
		public long session_secret
		{
			get { return _session_secret; }
			set { _session_secret = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
