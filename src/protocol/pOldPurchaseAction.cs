/*
 * Protobuf action asking to buy a product, identified by its 64-bit product_id under tag 1, in an
 * int amount under tag 2; both are plain varints, so negative values take ten bytes.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pOldPurchaseAction")]
	public partial class pOldPurchaseAction : IExtensible
	{
		private long _product_id;
		[ProtoMember(1, Name = @"product_id", DataFormat = DataFormat.TwosComplement)]
		public long product_id
		{
			get { return _product_id; }
			set { _product_id = value; }
		}

		private int _amount;
		[ProtoMember(2, Name = @"amount", DataFormat = DataFormat.TwosComplement)]
		public int amount
		{
			get { return _amount; }
			set { _amount = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
