/*
 * Describes one crafting recipe: an id, a category, the resulting item stack, a list of ingredient
 * stacks, and two flags for workbench need and metadata checking. pCraftItemAction refers to a
 * recipe by this id.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pCraftingRecipe")]
	public partial class pCraftingRecipe : IExtensible
	{
		private int _id;
		[ProtoMember(1, Name = @"id", DataFormat = DataFormat.TwosComplement)]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}

		/// <summary>
		/// An unset category reads back as BLOCK, the enum's zero value.
		/// </summary>
		private pCraftingRecipeCategory _category;
		[ProtoMember(2, Name = @"category")]
		public pCraftingRecipeCategory category
		{
			get { return _category; }
			set { _category = value; }
		}

		private pItemStack _result;
		[ProtoMember(3, Name = @"result")]
		public pItemStack result
		{
			get { return _result; }
			set { _result = value; }
		}

		/// <summary>
		/// Never null; protobuf-net appends each ingredient read from tag 4 to this list, and a
		/// recipe with no ingredients keeps it empty.
		/// </summary>
		private readonly List<pItemStack> _ingredients = new List<pItemStack>();
		[ProtoMember(4, Name = @"ingredients")]
		public List<pItemStack> ingredients
		{
			get { return _ingredients; }
		}

		private bool _requires_workbench;
		[ProtoMember(5, Name = @"requires_workbench")]
		public bool requires_workbench
		{
			get { return _requires_workbench; }
			set { _requires_workbench = value; }
		}

		private bool _check_metadata;
		[ProtoMember(6, Name = @"check_metadata")]
		public bool check_metadata
		{
			get { return _check_metadata; }
			set { _check_metadata = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
