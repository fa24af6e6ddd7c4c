/*
 * Protobuf-net message whose only field is an int quantity under tag 1; it is the element type of
 * pShopDataEvent.shop.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pShopItem")]
	public partial class pShopItem : IExtensible
	{
		private int _quantity;
		/// <summary>
		/// Plain varint, so a negative quantity takes ten bytes.
		/// </summary>
		[ProtoMember(1, Name = @"quantity", DataFormat = DataFormat.TwosComplement)]
		public int quantity
		{
			get { return _quantity; }
			set { _quantity = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
