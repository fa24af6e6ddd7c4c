/*
 * Protobuf-net message carrying two long values, a user id (tag 1) and session_secret (tag 2),
 * both encoded as plain varints.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pRestoreUserSessionAction")]
	public partial class pRestoreUserSessionAction : IExtensible
	{
		/// <summary>
		/// A negative id would take ten bytes on the wire, because TwosComplement does not
		/// zigzag-encode.
		/// </summary>
		private long _user_id;
		[ProtoMember(1, Name = @"user_id", DataFormat = DataFormat.TwosComplement)]
		public long user_id
		{
			get { return _user_id; }
			set { _user_id = value; }
		}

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
