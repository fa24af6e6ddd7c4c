/*
 * Describes one entity on the map for protobuf-net: id, type, position and several optional parts
 * (inventory, status effects, item, lightning, projectile), then state flags and times, at tags 1
 * to 21. Tags 10 to 18 use nullable backing fields with Specified, ShouldSerialize and Reset
 * members, so they are written only when set and a reader can tell an explicit 0 or false from
 * absent. The other scalar fields have no such tracking. Unknown tags read from the wire are kept
 * in extensionObject and written back.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pMapEntity")]
	public partial class pMapEntity : IExtensible
	{
		/// <summary>
		/// Written as a plain varint, so small positive ids cost one or two bytes and any negative
		/// id costs ten.
		/// </summary>
		private long _entity_id;
		[ProtoMember(1, Name = @"entity_id", DataFormat = DataFormat.TwosComplement)]
		public long entity_id
		{
			get { return _entity_id; }
			set { _entity_id = value; }
		}

		private pMapEntityType _type;
		[ProtoMember(2, Name = @"type")]
		public pMapEntityType type
		{
			get { return _type; }
			set { _type = value; }
		}

		/// <summary>
		/// A nested message; a null position is left out of the output and reads back as null.
		/// </summary>
		private pMapPosition _position;
		[ProtoMember(3, Name = @"position")]
		public pMapPosition position
		{
			get { return _position; }
			set { _position = value; }
		}

		private int _metadata;
		[ProtoMember(4, Name = @"metadata", DataFormat = DataFormat.TwosComplement)]
		public int metadata
		{
			get { return _metadata; }
			set { _metadata = value; }
		}

		/// <summary>
		/// The sub-messages at tags 5 to 9 are independent references. Any mix of them can be set,
		/// including none, and each null one is omitted on write.
		/// </summary>
		private pInventory _inventory;
		[ProtoMember(5, Name = @"inventory")]
		public pInventory inventory
		{
			get { return _inventory; }
			set { _inventory = value; }
		}

		private pStatusEffects _status_effects;
		[ProtoMember(6, Name = @"status_effects")]
		public pStatusEffects status_effects
		{
			get { return _status_effects; }
			set { _status_effects = value; }
		}

		private pItemEntity _item_entity;
		[ProtoMember(7, Name = @"item_entity")]
		public pItemEntity item_entity
		{
			get { return _item_entity; }
			set { _item_entity = value; }
		}

		private pLightning _lightning;
		[ProtoMember(8, Name = @"lightning")]
		public pLightning lightning
		{
			get { return _lightning; }
			set { _lightning = value; }
		}

		private pProjectileEntity _projectile_entity;
		[ProtoMember(9, Name = @"projectile_entity")]
		public pProjectileEntity projectile_entity
		{
			get { return _projectile_entity; }
			set { _projectile_entity = value; }
		}

		/// <summary>
		/// Nullable so that presence survives a round trip: null means tag 10 is absent. The getter
		/// then returns default(pMobAnimation), the enum's 0 value, so reading mob_animation alone
		/// cannot tell unset from 0.
		/// </summary>
		private pMobAnimation? _mob_animation;
		[ProtoMember(10, Name = @"mob_animation")]
		public pMobAnimation mob_animation
		{
			get { return _mob_animation ?? default(pMobAnimation); }
			set { _mob_animation = value; }
		}
		/// <summary>
		/// The setter changes state only when the requested state differs from the current one,
		/// which is what value == (_mob_animation == null) tests. Setting true while unset stores
		/// the getter's default, making the field present with value 0. Setting false while set
		/// clears it to null. The other two cases leave it as it is.
		/// </summary>
		[XmlIgnore, Browsable(false)]
		public bool mob_animationSpecified
		{
			get { return _mob_animation != null; }
			set { if (value == (_mob_animation == null)) _mob_animation = value ? mob_animation : (pMobAnimation?)null; }
		}
		/// <summary>
		/// protobuf-net finds ShouldSerialize&lt;name&gt; by name to decide whether to write a
		/// member. Renaming the property without renaming this method breaks the presence check.
		/// </summary>
		private bool ShouldSerializemob_animation() { return mob_animationSpecified; }
		private void Resetmob_animation() { mob_animationSpecified = false; }

		/// <summary>
		/// Example: assigning maturity = 0 stores 0, not null, so maturitySpecified becomes true
		/// and tag 11 is written with 0. A fresh object also returns 0 but writes nothing.
		/// </summary>
		private int? _maturity;
		[ProtoMember(11, Name = @"maturity", DataFormat = DataFormat.TwosComplement)]
		public int maturity
		{
			get { return _maturity ?? 0; }
			set { _maturity = value; }
		}
		[XmlIgnore, Browsable(false)]
		public bool maturitySpecified
		{
			get { return _maturity != null; }
			set { if (value == (_maturity == null)) _maturity = value ? maturity : (int?)null; }
		}
		private bool ShouldSerializematurity() { return maturitySpecified; }
		private void Resetmaturity() { maturitySpecified = false; }

		/// <summary>
		/// Same pattern as maturity: color reads 0 when unset, and colorSpecified tells whether tag
		/// 12 will be written.
		/// </summary>
		private int? _color;
		[ProtoMember(12, Name = @"color", DataFormat = DataFormat.TwosComplement)]
		public int color
		{
			get { return _color ?? 0; }
			set { _color = value; }
		}
		[XmlIgnore, Browsable(false)]
		public bool colorSpecified
		{
			get { return _color != null; }
			set { if (value == (_color == null)) _color = value ? color : (int?)null; }
		}
		private bool ShouldSerializecolor() { return colorSpecified; }
		private void Resetcolor() { colorSpecified = false; }

		/// <summary>
		/// A nullable long at tag 13. owner_id reads 0 both when unset and when set to 0, so check
		/// owner_idSpecified to tell them apart.
		/// </summary>
		private long? _owner_id;
		[ProtoMember(13, Name = @"owner_id", DataFormat = DataFormat.TwosComplement)]
		public long owner_id
		{
			get { return _owner_id ?? 0; }
			set { _owner_id = value; }
		}
		[XmlIgnore, Browsable(false)]
		public bool owner_idSpecified
		{
			get { return _owner_id != null; }
			set { if (value == (_owner_id == null)) _owner_id = value ? owner_id : (long?)null; }
		}
		private bool ShouldSerializeowner_id() { return owner_idSpecified; }
		private void Resetowner_id() { owner_idSpecified = false; }

		/// <summary>
		/// Tags 14 to 18 use the same pattern for bools. Each getter reports false when unset, so
		/// is_burning alone cannot tell unset from false; is_burningSpecified can.
		/// </summary>
		private bool? _is_burning;
		[ProtoMember(14, Name = @"is_burning")]
		public bool is_burning
		{
			get { return _is_burning ?? false; }
			set { _is_burning = value; }
		}
		[XmlIgnore, Browsable(false)]
		public bool is_burningSpecified
		{
			get { return _is_burning != null; }
			set { if (value == (_is_burning == null)) _is_burning = value ? is_burning : (bool?)null; }
		}
		private bool ShouldSerializeis_burning() { return is_burningSpecified; }
		private void Resetis_burning() { is_burningSpecified = false; }

		/// <summary>
		/// Set to either true or false, this flag is written under tag 15. Reset sets it back to
		/// null, and it is then omitted.
		/// </summary>
		private bool? _is_charged;
		[ProtoMember(15, Name = @"is_charged")]
		public bool is_charged
		{
			get { return _is_charged ?? false; }
			set { _is_charged = value; }
		}
		[XmlIgnore, Browsable(false)]
		public bool is_chargedSpecified
		{
			get { return _is_charged != null; }
			set { if (value == (_is_charged == null)) _is_charged = value ? is_charged : (bool?)null; }
		}
		private bool ShouldSerializeis_charged() { return is_chargedSpecified; }
		private void Resetis_charged() { is_chargedSpecified = false; }

		private bool? _is_hungry;
		[ProtoMember(16, Name = @"is_hungry")]
		public bool is_hungry
		{
			get { return _is_hungry ?? false; }
			set { _is_hungry = value; }
		}
		[XmlIgnore, Browsable(false)]
		public bool is_hungrySpecified
		{
			get { return _is_hungry != null; }
			set { if (value == (_is_hungry == null)) _is_hungry = value ? is_hungry : (bool?)null; }
		}
		private bool ShouldSerializeis_hungry() { return is_hungrySpecified; }
		private void Resetis_hungry() { is_hungrySpecified = false; }

		private bool? _is_in_love;
		[ProtoMember(17, Name = @"is_in_love")]
		public bool is_in_love
		{
			get { return _is_in_love ?? false; }
			set { _is_in_love = value; }
		}
		[XmlIgnore, Browsable(false)]
		public bool is_in_loveSpecified
		{
			get { return _is_in_love != null; }
			set { if (value == (_is_in_love == null)) _is_in_love = value ? is_in_love : (bool?)null; }
		}
		private bool ShouldSerializeis_in_love() { return is_in_loveSpecified; }
		private void Resetis_in_love() { is_in_loveSpecified = false; }

		private bool? _is_sheared;
		[ProtoMember(18, Name = @"is_sheared")]
		public bool is_sheared
		{
			get { return _is_sheared ?? false; }
			set { _is_sheared = value; }
		}
		[XmlIgnore, Browsable(false)]
		public bool is_shearedSpecified
		{
			get { return _is_sheared != null; }
			set { if (value == (_is_sheared == null)) _is_sheared = value ? is_sheared : (bool?)null; }
		}
		private bool ShouldSerializeis_sheared() { return is_shearedSpecified; }
		private void Resetis_sheared() { is_shearedSpecified = false; }

		/// <summary>
		/// has_attack_target, born_at and mature_at use plain fields with no Specified member. In
		/// memory, a false or 0 value here cannot be told apart from one never set.
		/// </summary>
		private bool _has_attack_target;
		[ProtoMember(19, Name = @"has_attack_target")]
		public bool has_attack_target
		{
			get { return _has_attack_target; }
			set { _has_attack_target = value; }
		}

		/// <summary>
		/// Both born_at and mature_at are plain 64-bit varints. Nothing in this class orders or
		/// checks them against each other.
		/// </summary>
		private long _born_at;
		[ProtoMember(20, Name = @"born_at", DataFormat = DataFormat.TwosComplement)]
		public long born_at
		{
			get { return _born_at; }
			set { _born_at = value; }
		}

		private long _mature_at;
		[ProtoMember(21, Name = @"mature_at", DataFormat = DataFormat.TwosComplement)]
		public long mature_at
		{
			get { return _mature_at; }
			set { _mature_at = value; }
		}

		/// <summary>
		/// Holds any wire fields this class does not map. Extensible.GetExtensionObject creates the
		/// store only when createIfMissing is true.
		/// </summary>
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
