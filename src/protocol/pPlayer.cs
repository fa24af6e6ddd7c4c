/*
 * Holds a full player snapshot: user record, map position, inventory, hotbar slots, hand slot,
 * vital stats, status effects and movement values, as protobuf-net fields one to sixteen. Most
 * scalar stats sit in nullable backing fields. For each of these, the public getter reads zero or
 * false when the field is unset, and a Specified property reports and toggles presence. Private
 * ShouldSerialize and Reset methods are built on that property. The hand slot and dig speed are
 * plain values with no presence flag, and the object members are references that are simply null
 * when absent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pPlayer")]
	public partial class pPlayer : IExtensible
	{
		private pUserInfo _user;
		[ProtoMember(1, Name = @"user")]
		public pUserInfo user
		{
			get { return _user; }
			set { _user = value; }
		}

		private pMapPosition _position;
		[ProtoMember(2, Name = @"position")]
		public pMapPosition position
		{
			get { return _position; }
			set { _position = value; }
		}

		private pInventory _inventory;
		[ProtoMember(3, Name = @"inventory")]
		public pInventory inventory
		{
			get { return _inventory; }
			set { _inventory = value; }
		}

		/// <summary>
		/// The list has no setter, so callers and the deserializer add to this one list rather than
		/// replace it. Each element is a plain varint, and a negative slot number costs ten bytes.
		/// </summary>
		private readonly List<int> _hotbar = new List<int>();
		[ProtoMember(4, Name = @"hotbar", DataFormat = DataFormat.TwosComplement)]
		public List<int> hotbar
		{
			get { return _hotbar; }
		}

		/// <summary>
		/// A plain int with no Specified flag, so an unset hand slot and slot 0 look the same to
		/// callers.
		/// </summary>
		private int _hand_slot;
		[ProtoMember(5, Name = @"hand_slot", DataFormat = DataFormat.TwosComplement)]
		public int hand_slot
		{
			get { return _hand_slot; }
			set { _hand_slot = value; }
		}

		/// <summary>
		/// Null means the field was never set. The getter maps null to 0, so read healthSpecified
		/// to tell an absent health from a real zero.
		/// </summary>
		private int? _health;
		[ProtoMember(6, Name = @"health", DataFormat = DataFormat.TwosComplement)]
		public int health
		{
			get { return _health ?? 0; }
			// Assigning any value, including 0, makes the field present.
			set { _health = value; }
		}
		/// <summary>
		/// XmlIgnore keeps this flag out of XML output, and Browsable(false) hides it from property
		/// grids. The flag only mirrors and drives the nullable backing field.
		/// </summary>
		[XmlIgnore, Browsable(false)]
		public bool healthSpecified
		{
			get { return _health != null; }
			// Acts only when the requested state differs from the current one. With _health null,
			// setting true stores the getter's 0 and makes health present. With _health 7, setting
			// false clears it to null, and setting true leaves 7 untouched.
			set { if (value == (_health == null)) _health = value ? health : (int?)null; }
		}
		/// <summary>
		/// Follows the ShouldSerialize naming pattern, so protobuf-net writes health only when it
		/// is present, including a present zero.
		/// </summary>
		private bool ShouldSerializehealth() { return healthSpecified; }
		/// <summary>
		/// Returns health to absent by going through the Specified setter.
		/// </summary>
		private void Resethealth() { healthSpecified = false; }

		/// <summary>
		/// Same presence pattern as health: null means absent and reads as 0. The same holds for
		/// oxygen, armor, absorption and the battle value below.
		/// </summary>
		private int? _food_points;
		[ProtoMember(7, Name = @"food_points", DataFormat = DataFormat.TwosComplement)]
		public int food_points
		{
			get { return _food_points ?? 0; }
			set { _food_points = value; }
		}
		[XmlIgnore, Browsable(false)]
		public bool food_pointsSpecified
		{
			get { return _food_points != null; }
			set { if (value == (_food_points == null)) _food_points = value ? food_points : (int?)null; }
		}
		private bool ShouldSerializefood_points() { return food_pointsSpecified; }
		private void Resetfood_points() { food_pointsSpecified = false; }

		private int? _oxygen_points;
		[ProtoMember(8, Name = @"oxygen_points", DataFormat = DataFormat.TwosComplement)]
		public int oxygen_points
		{
			get { return _oxygen_points ?? 0; }
			set { _oxygen_points = value; }
		}
		[XmlIgnore, Browsable(false)]
		public bool oxygen_pointsSpecified
		{
			get { return _oxygen_points != null; }
			set { if (value == (_oxygen_points == null)) _oxygen_points = value ? oxygen_points : (int?)null; }
		}
		private bool ShouldSerializeoxygen_points() { return oxygen_pointsSpecified; }
		private void Resetoxygen_points() { oxygen_pointsSpecified = false; }

		private int? _armor_points;
		[ProtoMember(9, Name = @"armor_points", DataFormat = DataFormat.TwosComplement)]
		public int armor_points
		{
			get { return _armor_points ?? 0; }
			set { _armor_points = value; }
		}
		[XmlIgnore, Browsable(false)]
		public bool armor_pointsSpecified
		{
			get { return _armor_points != null; }
			set { if (value == (_armor_points == null)) _armor_points = value ? armor_points : (int?)null; }
		}
		private bool ShouldSerializearmor_points() { return armor_pointsSpecified; }
		private void Resetarmor_points() { armor_pointsSpecified = false; }

		private int? _absorption;
		[ProtoMember(10, Name = @"absorption", DataFormat = DataFormat.TwosComplement)]
		public int absorption
		{
			get { return _absorption ?? 0; }
			set { _absorption = value; }
		}
		[XmlIgnore, Browsable(false)]
		public bool absorptionSpecified
		{
			get { return _absorption != null; }
			set { if (value == (_absorption == null)) _absorption = value ? absorption : (int?)null; }
		}
		private bool ShouldSerializeabsorption() { return absorptionSpecified; }
		private void Resetabsorption() { absorptionSpecified = false; }

		/// <summary>
		/// A nullable bool that reads as false when absent, so is_burningSpecified separates an
		/// explicit false from no value.
		/// </summary>
		private bool? _is_burning;
		[ProtoMember(11, Name = @"is_burning")]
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
		/// A reference field, where null already means absent, so no Specified flag is needed.
		/// </summary>
		private pStatusEffects _status_effects;
		[ProtoMember(12, Name = @"status_effects")]
		public pStatusEffects status_effects
		{
			get { return _status_effects; }
			set { _status_effects = value; }
		}

		/// <summary>
		/// A float with no DataFormat, so it is written as a fixed four-byte value. When absent it
		/// reads as 0f.
		/// </summary>
		private float? _movement_speed;
		[ProtoMember(13, Name = @"movement_speed")]
		public float movement_speed
		{
			get { return _movement_speed ?? 0f; }
			set { _movement_speed = value; }
		}
		[XmlIgnore, Browsable(false)]
		public bool movement_speedSpecified
		{
			get { return _movement_speed != null; }
			set { if (value == (_movement_speed == null)) _movement_speed = value ? movement_speed : (float?)null; }
		}
		private bool ShouldSerializemovement_speed() { return movement_speedSpecified; }
		private void Resetmovement_speed() { movement_speedSpecified = false; }

		/// <summary>
		/// Unlike its neighbours, dig_speed is a plain float with no presence tracking, so 0f
		/// cannot be told apart from unset.
		/// </summary>
		private float _dig_speed;
		[ProtoMember(14, Name = @"dig_speed")]
		public float dig_speed
		{
			get { return _dig_speed; }
			set { _dig_speed = value; }
		}

		private float? _max_jump_height;
		[ProtoMember(15, Name = @"max_jump_height")]
		public float max_jump_height
		{
			get { return _max_jump_height ?? 0f; }
			set { _max_jump_height = value; }
		}
		[XmlIgnore, Browsable(false)]
		public bool max_jump_heightSpecified
		{
			get { return _max_jump_height != null; }
			set { if (value == (_max_jump_height == null)) _max_jump_height = value ? max_jump_height : (float?)null; }
		}
		private bool ShouldSerializemax_jump_height() { return max_jump_heightSpecified; }
		private void Resetmax_jump_height() { max_jump_heightSpecified = false; }

		private int? _in_battle_till_tick;
		[ProtoMember(16, Name = @"in_battle_till_tick", DataFormat = DataFormat.TwosComplement)]
		public int in_battle_till_tick
		{
			get { return _in_battle_till_tick ?? 0; }
			set { _in_battle_till_tick = value; }
		}
		[XmlIgnore, Browsable(false)]
		public bool in_battle_till_tickSpecified
		{
			get { return _in_battle_till_tick != null; }
			set { if (value == (_in_battle_till_tick == null)) _in_battle_till_tick = value ? in_battle_till_tick : (int?)null; }
		}
		private bool ShouldSerializein_battle_till_tick() { return in_battle_till_tickSpecified; }
		private void Resetin_battle_till_tick() { in_battle_till_tickSpecified = false; }

		/// <summary>
		/// Keeps any wire fields whose numbers this contract does not declare, so they survive
		/// being read and written back.
		/// </summary>
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
