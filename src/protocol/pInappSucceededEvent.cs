/*
 * Reports a completed purchase as a list of inapp ids (repeated tag 1) and the receipt string (tag
 * 2).
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pInappSucceededEvent")]
	public partial class pInappSucceededEvent : IExtensible
	{
		/// <summary>
		/// Created with the object and get-only, so protobuf-net adds to this list while reading.
		/// Each id is written as its own tagged varint because the field is not packed. These ids
		/// are int, while pInapp.id is long.
		/// </summary>
		private readonly List<int> _inapp_id = new List<int>();
		[ProtoMember(1, Name = @"inapp_id", DataFormat = DataFormat.TwosComplement)]
		public List<int> inapp_id
		{
			get { return _inapp_id; }
		}

		private string _receipt = "";
		[ProtoMember(2, Name = @"receipt")]
		[DefaultValue("")]
		public string receipt
		{
			get { return _receipt; }
			set { _receipt = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
