/*
 * Describes one purchasable entry for protobuf-net: id, sku, numeric price, price text, revenue
 * amount and visibility, at tags 1 to 6. pInappsUpdatedEvent sends a list of these.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pInapp")]
	public partial class pInapp : IExtensible
	{
		private long _id;
		[ProtoMember(1, Name = @"id", DataFormat = DataFormat.TwosComplement)]
		public long id
		{
			get { return _id; }
			set { _id = value; }
		}

		/// <summary>
		/// Starts as "". Because of [DefaultValue("")], protobuf-net skips writing it while it
		/// still equals "", so an empty sku and a missing one read back alike.
		/// </summary>
		private string _sku = "";
		[ProtoMember(2, Name = @"sku")]
		[DefaultValue("")]
		public string sku
		{
			get { return _sku; }
			set { _sku = value; }
		}

		/// <summary>
		/// This is a 32-bit float, so a price such as 0.99 is stored only approximately and an ==
		/// comparison can fail. price_string is a separate text field that is not derived from it.
		/// </summary>
		private float _price;
		[ProtoMember(3, Name = @"price")]
		public float price
		{
			get { return _price; }
			set { _price = value; }
		}

		private string _price_string = "";
		[ProtoMember(4, Name = @"price_string")]
		[DefaultValue("")]
		public string price_string
		{
			get { return _price_string; }
			set { _price_string = value; }
		}

		/// <summary>
		/// This is a long written as a plain varint, not a float. Nothing here converts between it
		/// and price.
		/// </summary>
		private long _revenue_amount;
		[ProtoMember(5, Name = @"revenue_amount", DataFormat = DataFormat.TwosComplement)]
		public long revenue_amount
		{
			get { return _revenue_amount; }
			set { _revenue_amount = value; }
		}

		private bool _is_visible;
		[ProtoMember(6, Name = @"is_visible")]
		public bool is_visible
		{
			get { return _is_visible; }
			set { _is_visible = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
