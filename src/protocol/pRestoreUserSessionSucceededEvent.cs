/*
 * Protobuf-net message combining a nested pUserAccount (tag 1), a boolean map flag (tag 2) and a
 * long session_secret value (tag 3).
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pRestoreUserSessionSucceededEvent")]
	public partial class pRestoreUserSessionSucceededEvent : IExtensible
	{
		/// <summary>
		/// Null until assigned or decoded; a missing tag 1 leaves it null.
		/// </summary>
		private pUserAccount _user_account;
		[ProtoMember(1, Name = @"user_account")]
		public pUserAccount user_account
		{
			get { return _user_account; }
			set { _user_account = value; }
		}

		private bool _is_on_map;
		[ProtoMember(2, Name = @"is_on_map")]
		public bool is_on_map
		{
			get { return _is_on_map; }
			set { _is_on_map = value; }
		}

		/// <summary>
		/// Carried as a plain varint; pRestoreUserSessionAction declares a field of the same name
		/// and type under its tag 2.
		/// </summary>
		private long _session_secret;
		[ProtoMember(3, Name = @"session_secret", DataFormat = DataFormat.TwosComplement)]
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
