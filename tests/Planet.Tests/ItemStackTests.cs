/*
 * Checks ItemStack against items built by the test itself, so stack limit, durability and variant
 * count come from TestItem's constructor arguments. The tests cover four areas: moving counts
 * between stacks up to the item's stack limit, wear on tools compared with variant items, matching
 * by item and variant, and cloning and saving to NBT tags. The Scene collection keeps these tests
 * from running in parallel with other tests in that collection.
 */
using System.Linq;
using LibNbt.Tags;
using Planet.Model.Map.Item;
using Xunit;

namespace Planet.Tests {
	[Collection ("Scene")]
	public class ItemStackTests {
		/// <summary>
		/// An Item whose limits are set per instance; SubItemsCount above 1 marks an item whose
		/// ItemDamage is a variant rather than wear.
		/// </summary>
		class TestItem : Item {
			readonly int _subItems;

			public TestItem (short id, byte maxStackSize, short maxDurability, int subItems = 1) : base (id)
			{
				MaxStackSize = maxStackSize;
				MaxDurability = maxDurability;
				_subItems = subItems;
			}

			public override int SubItemsCount {
				get { return _subItems; }
			}
		}

		/// <summary>
		/// Dirt stacks to 64 and does not wear, Pickaxe stacks to 1 and lasts 59 uses, and Dye has
		/// 16 variants.
		/// </summary>
		static readonly Item Dirt = new TestItem (3, 64, 0);
		static readonly Item Pickaxe = new TestItem (270, 1, 59);
		static readonly Item Dye = new TestItem (351, 64, 0, 16);

		[Fact]
		public void Moving_into_a_stack_adds_only_what_fits_and_the_source_keeps_the_rest ()
		{
			// The inventory and chest loops: added = target.IncreaseItemCount (n); source.DecreaseItemCount (added).
			var target = new ItemStack (Dirt, 60, 0, 0);
			var source = new ItemStack (Dirt, 10, 0, 0);
			// Worked case: the target holds 60 of 64, so it takes 4 of the 10 offered, and the
			// source keeps 6.
			var added = target.IncreaseItemCount (source.StackSize);
			source.DecreaseItemCount (added);
			Assert.Equal (4, added);
			Assert.Equal (64, target.StackSize);
			Assert.Equal (6, source.StackSize);
			Assert.Equal (0, target.IncreaseItemCount (1));

			// Taking more than the stack holds stops at 0 and flags the stack for removal.
			source.DecreaseItemCount (200);
			Assert.Equal (0, source.StackSize);
			Assert.True (source.NeedToRemove);
		}

		[Fact]
		public void A_tool_wears_until_its_durability_is_used_up_and_stops_stacking_once_worn ()
		{
			var tool = new ItemStack (Pickaxe, 1, 0, 0);
			Assert.False (tool.IsItemDamaged);
			// After 58 of 59 uses the tool is worn but still present; the 59th use brings
			// ItemDamage up to MaxDurability and sets NeedToRemove.
			tool.DamageItem (58);
			Assert.True (tool.IsItemDamaged);
			Assert.False (tool.IsStackable);
			Assert.False (tool.NeedToRemove);
			tool.DamageItem (1);
			Assert.Equal (59, tool.ItemDamage);
			Assert.True (tool.NeedToRemove);

			// For an item with variants ItemDamage is the variant: wear leaves it alone.
			var red = new ItemStack (Dye, 5, 1, 0);
			red.DamageItem (3);
			Assert.Equal (1, red.ItemDamage);
			Assert.False (red.NeedToRemove);
			Assert.True (red.IsStackable);
		}

		[Fact]
		public void Stacks_match_by_item_and_by_variant_only_when_asked ()
		{
			var red = new ItemStack (Dye, 1, 1, 0);
			// With true the variant must match; the stack size is never compared, so 1 and 9 still
			// match.
			Assert.True (red.IsItemEqual (new ItemStack (Dye, 9, 1, 0), true));
			Assert.False (red.IsItemEqual (new ItemStack (Dye, 1, 2, 0), true));
			Assert.True (red.IsItemEqual (new ItemStack (Dye, 1, 2, 0), false));
			Assert.False (red.IsItemEqual (new ItemStack (Dirt, 1, 1, 0), false));
			// A null stack compares as false and does not throw.
			Assert.False (red.IsItemEqual (null, false));
		}

		[Fact]
		public void A_clone_is_a_separate_stack_and_the_saved_tags_are_the_ones_the_loaders_read ()
		{
			var stack = new ItemStack (Dye, 12, 4, 0x00FF00);
			var copy = stack.Clone ();
			copy.SetStackSize (3);
			Assert.Equal (12, stack.StackSize);

			var compound = new NbtCompound ();
			stack.WriteToNbtFile (compound);
			Assert.Equal (351, compound.Get<NbtShort> ("Id").Value);
			Assert.Equal (12, compound.Get<NbtByte> ("Count").Value);
			Assert.Equal (4, compound.Get<NbtShort> ("Damage").Value);
			Assert.Equal (0x00FF00, compound.Get<NbtInt> ("RGB").Value);
			// Exactly four tags are written: Id, Count, Damage and RGB.
			Assert.Equal (4, compound.Tags.Count);
		}
	}
}
