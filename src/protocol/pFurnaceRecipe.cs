/*
 * Maps one furnace ingredient to its result as pItem values, with a flag about the ingredient's
 * metadata. It is serialized by protobuf-net under tags 1 to 3, and unknown fields go to
 * extensionObject.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pFurnaceRecipe")]
	public partial class pFurnaceRecipe : IExtensible
	{
		private pItem _ingredient;
		[ProtoMember(1, Name = @"ingredient")]
		public pItem ingredient
		{
			get { return _ingredient; }
			set { _ingredient = value; }
		}

		private pItem _result;
		[ProtoMember(2, Name = @"result")]
		public pItem result
		{
			get { return _result; }
			set { _result = value; }
		}

		/// <summary>
		/// Parallels check_metadata in pCraftingRecipe; an absent flag reads as false.
		/// </summary>
		private bool _ingredient_requires_metadata;
		[ProtoMember(3, Name = @"ingredient_requires_metadata")]
		public bool ingredient_requires_metadata
		{
			get { return _ingredient_requires_metadata; }
			set { _ingredient_requires_metadata = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
