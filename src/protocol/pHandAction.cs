/*
 * Describes a hand gesture, optionally with an inventory slot and an item; item_slot tracks
 * whether it is present separately from its value.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pHandAction")]
	public partial class pHandAction : IExtensible
	{
		private HandGesture _gesture;
		[ProtoMember(1, Name = @"gesture")]
		public HandGesture gesture
		{
			get { return _gesture; }
			set { _gesture = value; }
		}

		/// <summary>
		/// Nullable so that slot 0 differs from no slot: item_slot reads 0 when unset, and
		/// item_slotSpecified reports presence, which also decides through ShouldSerializeitem_slot
		/// whether tag 2 is written.
		/// </summary>
		private int? _item_slot;
		[ProtoMember(2, Name = @"item_slot", DataFormat = DataFormat.TwosComplement)]
		public int item_slot
		{
			get { return _item_slot ?? 0; }
			set { _item_slot = value; }
		}
		[XmlIgnore, Browsable(false)]
		public bool item_slotSpecified
		{
			get { return _item_slot != null; }
			// Setting true on an unset slot stores 0 and setting false clears it; a request that
			// matches the current state changes nothing.
			set { if (value == (_item_slot == null)) _item_slot = value ? item_slot : (int?)null; }
		}
		private bool ShouldSerializeitem_slot() { return item_slotSpecified; }
		private void Resetitem_slot() { item_slotSpecified = false; }

		private pItem _item;
		[ProtoMember(3, Name = @"item")]
		public pItem item
		{
			get { return _item; }
			set { _item = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
