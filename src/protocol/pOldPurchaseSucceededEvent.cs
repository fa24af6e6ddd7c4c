/*
 * Protobuf event confirming a purchase by carrying the 64-bit product_id under tag 1, the same tag
 * and type the purchase action and failure event use for it.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pOldPurchaseSucceededEvent")]
	public partial class pOldPurchaseSucceededEvent : IExtensible
	{
		private long _product_id;
		[ProtoMember(1, Name = @"product_id", DataFormat = DataFormat.TwosComplement)]
		public long product_id
		{
			get { return _product_id; }
			set { _product_id = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
