/*
 * Protobuf event pairing an old and a new nickname string under tags 1 and 2, with unknown tags
 * kept in the extension object.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pNicknameCorrectedEvent")]
	public partial class pNicknameCorrectedEvent : IExtensible
	{
		/// <summary>
		/// Initialized to the empty string, matching DefaultValue, so an empty value is not written
		/// and an absent tag reads back as empty rather than null.
		/// </summary>
		private string _old_value = "";
		[ProtoMember(1, Name = @"old_value")]
		[DefaultValue("")]
		public string old_value
		{
			get { return _old_value; }
			set { _old_value = value; }
		}

		private string _new_value = "";
		[ProtoMember(2, Name = @"new_value")]
		[DefaultValue("")]
		public string new_value
		{
			get { return _new_value; }
			set { _new_value = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
