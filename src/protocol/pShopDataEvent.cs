/*
 * Protobuf-net message pairing an int shop_id (tag 1) with a repeated list of pShopItem messages
 * (tag 2).
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pShopDataEvent")]
	public partial class pShopDataEvent : IExtensible
	{
		private int _shop_id;
		[ProtoMember(1, Name = @"shop_id", DataFormat = DataFormat.TwosComplement)]
		public int shop_id
		{
			get { return _shop_id; }
			set { _shop_id = value; }
		}

		/// <summary>
		/// Readonly list that decoding appends to; with no setter, callers change its contents
		/// through Clear and Add.
		/// </summary>
		private readonly List<pShopItem> _shop = new List<pShopItem>();
		[ProtoMember(2, Name = @"shop")]
		public List<pShopItem> shop
		{
			get { return _shop; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
