/*
 * Describes one payable task as a type value, a 64-bit coin reward and two strings, serialized by
 * protobuf-net under field numbers one to four.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pPayableTask")]
	public partial class pPayableTask : IExtensible
	{
		private pPayableTaskType _type;
		[ProtoMember(1, Name = @"type")]
		public pPayableTaskType type
		{
			get { return _type; }
			set { _type = value; }
		}

		private long _reward_coins;
		/// <summary>
		/// The reward is written as a plain 64-bit varint, so a negative reward would take ten
		/// bytes.
		/// </summary>
		[ProtoMember(2, Name = @"reward_coins", DataFormat = DataFormat.TwosComplement)]
		public long reward_coins
		{
			get { return _reward_coins; }
			set { _reward_coins = value; }
		}

		private string _url = "";
		/// <summary>
		/// Starts as an empty string and is marked DefaultValue(""), so an unset value equals the
		/// declared default and protobuf-net can omit it when writing.
		/// </summary>
		[ProtoMember(3, Name = @"url")]
		[DefaultValue("")]
		public string url
		{
			get { return _url; }
			set { _url = value; }
		}

		private string _image_url = "";
		[ProtoMember(4, Name = @"image_url")]
		[DefaultValue("")]
		public string image_url
		{
			get { return _image_url; }
			set { _image_url = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
