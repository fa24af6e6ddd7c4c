/*
 * Protobuf event reporting a refused purchase: the ActionError under tag 1, the product_id it
 * concerns under tag 2, and an available_inventory_space count under tag 3. All three are plain
 * fields whose only default is zero, and unknown tags are kept in the extension object.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pOldPurchaseFailedEvent")]
	public partial class pOldPurchaseFailedEvent : IExtensible
	{
		private ActionError _error_code;
		[ProtoMember(1, Name = @"error_code")]
		public ActionError error_code
		{
			get { return _error_code; }
			set { _error_code = value; }
		}

		private long _product_id;
		[ProtoMember(2, Name = @"product_id", DataFormat = DataFormat.TwosComplement)]
		public long product_id
		{
			get { return _product_id; }
			set { _product_id = value; }
		}

		private int _available_inventory_space;
		[ProtoMember(3, Name = @"available_inventory_space", DataFormat = DataFormat.TwosComplement)]
		public int available_inventory_space
		{
			get { return _available_inventory_space; }
			set { _available_inventory_space = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
