/*
 * Protobuf-net message pairing an ActionError code (tag 1) with a repeated list of nickname
 * strings (tag 2).
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pRegisterFailedEvent")]
	public partial class pRegisterFailedEvent : IExtensible
	{
		private ActionError _error_code;
		[ProtoMember(1, Name = @"error_code")]
		public ActionError error_code
		{
			get { return _error_code; }
			set { _error_code = value; }
		}

		/// <summary>
		/// Readonly and never null: with no setter, protobuf-net appends decoded items into this
		/// existing list and callers fill it with Add.
		/// </summary>
		private readonly List<string> _suggested_nicknames = new List<string>();
		[ProtoMember(2, Name = @"suggested_nicknames")]
		public List<string> suggested_nicknames
		{
			get { return _suggested_nicknames; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
