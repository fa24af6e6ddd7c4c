/*
 * Protobuf-net message pairing an ActionError code (tag 1) with a market_url string (tag 2).
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pSetupProtocolFailedEvent")]
	public partial class pSetupProtocolFailedEvent : IExtensible
	{
		private ActionError _error_code;
		[ProtoMember(1, Name = @"error_code")]
		public ActionError error_code
		{
			get { return _error_code; }
			set { _error_code = value; }
		}

		/// <summary>
		/// Starts empty; an empty string matches DefaultValue and is left out when encoding, so a
		/// message may carry only the error code.
		/// </summary>
		private string _market_url = "";
		[ProtoMember(2, Name = @"market_url")]
		[DefaultValue("")]
		public string market_url
		{
			get { return _market_url; }
			set { _market_url = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
