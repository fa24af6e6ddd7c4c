/*
 * Reports a failed purchase: an ActionError at tag 1, the receipt string at tag 2 and a
 * should_retry flag at tag 3, all serialized by protobuf-net.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pInappFailedEvent")]
	public partial class pInappFailedEvent : IExtensible
	{
		private ActionError _error_code;
		[ProtoMember(1, Name = @"error_code")]
		public ActionError error_code
		{
			get { return _error_code; }
			set { _error_code = value; }
		}

		/// <summary>
		/// Defaults to "" and, per [DefaultValue("")], is not written while it equals "".
		/// </summary>
		private string _receipt = "";
		[ProtoMember(2, Name = @"receipt")]
		[DefaultValue("")]
		public string receipt
		{
			get { return _receipt; }
			set { _receipt = value; }
		}

		/// <summary>
		/// A plain bool with no presence tracking, so a message that never set it and one that set
		/// false look the same.
		/// </summary>
		private bool _should_retry;
		[ProtoMember(3, Name = @"should_retry")]
		public bool should_retry
		{
			get { return _should_retry; }
			set { _should_retry = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
