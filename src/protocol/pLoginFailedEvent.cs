/*
 * Reports a failed login with an ActionError (tag 1) and ban_time_left (tag 2).
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pLoginFailedEvent")]
	public partial class pLoginFailedEvent : IExtensible
	{
		private ActionError _error_code;
		[ProtoMember(1, Name = @"error_code")]
		public ActionError error_code
		{
			get { return _error_code; }
			set { _error_code = value; }
		}

		/// <summary>
		/// A signed long written as a plain varint. It stays 0 when the sender does not set it, so
		/// 0 and unset look the same.
		/// </summary>
		private long _ban_time_left;
		[ProtoMember(2, Name = @"ban_time_left", DataFormat = DataFormat.TwosComplement)]
		public long ban_time_left
		{
			get { return _ban_time_left; }
			set { _ban_time_left = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
