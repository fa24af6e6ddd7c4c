/*
 * Protobuf record describing a product: its id and parent id, a string key, an OldProductType,
 * price and revenue amounts as 64-bit integers, and an optional pItem. Each member is a plain
 * field with a fixed tag from 1 to 7, and unknown tags are preserved in the extension object.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pOldProduct")]
	public partial class pOldProduct : IExtensible
	{
		private long _id;
		[ProtoMember(1, Name = @"id", DataFormat = DataFormat.TwosComplement)]
		public long id
		{
			get { return _id; }
			set { _id = value; }
		}

		private long _parent_id;
		[ProtoMember(2, Name = @"parent_id", DataFormat = DataFormat.TwosComplement)]
		public long parent_id
		{
			get { return _parent_id; }
			set { _parent_id = value; }
		}

		private string _key = "";
		[ProtoMember(3, Name = @"key")]
		[DefaultValue("")]
		public string key
		{
			get { return _key; }
			set { _key = value; }
		}

		/// <summary>
		/// Initialized to RemoveAds with a matching DefaultValue, so a product of that type writes
		/// no tag 4, and a message without tag 4 decodes as RemoveAds.
		/// </summary>
		private OldProductType _type = OldProductType.RemoveAds;
		[ProtoMember(4, Name = @"type")]
		[DefaultValue(OldProductType.RemoveAds)]
		public OldProductType type
		{
			get { return _type; }
			set { _type = value; }
		}

		private long _price;
		[ProtoMember(5, Name = @"price", DataFormat = DataFormat.TwosComplement)]
		public long price
		{
			get { return _price; }
			set { _price = value; }
		}

		private long _revenue_amount;
		[ProtoMember(6, Name = @"revenue_amount", DataFormat = DataFormat.TwosComplement)]
		public long revenue_amount
		{
			get { return _revenue_amount; }
			set { _revenue_amount = value; }
		}

		/// <summary>
		/// Null when no item is attached; a null item is skipped when serializing.
		/// </summary>
		private pItem _item;
		[ProtoMember(7, Name = @"item")]
		public pItem item
		{
			get { return _item; }
			set { _item = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
