/*
 * Protobuf-net message with a single long coin amount under tag 1.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pRewardTaskSucceededEvent")]
	public partial class pRewardTaskSucceededEvent : IExtensible
	{
		/// <summary>
		/// Plain varint encoding: an amount of 100 takes one byte after the tag, while a negative
		/// amount takes ten.
		/// </summary>
		private long _reward_coins;
		[ProtoMember(1, Name = @"reward_coins", DataFormat = DataFormat.TwosComplement)]
		public long reward_coins
		{
			get { return _reward_coins; }
			set { _reward_coins = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
