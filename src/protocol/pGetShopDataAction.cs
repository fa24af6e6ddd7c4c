/*
 * Requests data for one shop by its int id at tag 1; an unset id reads back as zero, the same as
 * shop 0.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pGetShopDataAction")]
	public partial class pGetShopDataAction : IExtensible
	{
		private int _shop_id;
		[ProtoMember(1, Name = @"shop_id", DataFormat = DataFormat.TwosComplement)]
		public int shop_id
		{
			get { return _shop_id; }
			set { _shop_id = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
