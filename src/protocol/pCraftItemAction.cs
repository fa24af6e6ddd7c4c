/*
 * Requests crafting by naming one recipe id at tag 1, matching the id field of pCraftingRecipe; an
 * unset id deserializes as zero.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pCraftItemAction")]
	public partial class pCraftItemAction : IExtensible
	{
		private int _recipe_id;
		[ProtoMember(1, Name = @"recipe_id", DataFormat = DataFormat.TwosComplement)]
		public int recipe_id
		{
			get { return _recipe_id; }
			set { _recipe_id = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
