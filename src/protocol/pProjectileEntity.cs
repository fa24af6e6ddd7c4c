/*
 * Describes a projectile: the shooter's 64-bit id, its initial position and velocity, two flags
 * and a ticks_since_shot value, as fields one to six. The position and velocity are references,
 * and null means absent.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pProjectileEntity")]
	public partial class pProjectileEntity : IExtensible
	{
		private long _shooter_id;
		[ProtoMember(1, Name = @"shooter_id", DataFormat = DataFormat.TwosComplement)]
		public long shooter_id
		{
			get { return _shooter_id; }
			set { _shooter_id = value; }
		}

		private pMapPosition _initial_position;
		[ProtoMember(2, Name = @"initial_position")]
		public pMapPosition initial_position
		{
			get { return _initial_position; }
			set { _initial_position = value; }
		}

		private pVector _initial_velocity;
		[ProtoMember(3, Name = @"initial_velocity")]
		public pVector initial_velocity
		{
			get { return _initial_velocity; }
			set { _initial_velocity = value; }
		}

		/// <summary>
		/// Plain bools with no presence tracking, so false and unset read alike for both flags.
		/// </summary>
		private bool _is_fast;
		[ProtoMember(4, Name = @"is_fast")]
		public bool is_fast
		{
			get { return _is_fast; }
			set { _is_fast = value; }
		}

		private bool _is_stuck;
		[ProtoMember(5, Name = @"is_stuck")]
		public bool is_stuck
		{
			get { return _is_stuck; }
			set { _is_stuck = value; }
		}

		/// <summary>
		/// A float rather than an int, so it is written as a fixed four bytes and can hold
		/// fractional values.
		/// </summary>
		private float _ticks_since_shot;
		[ProtoMember(6, Name = @"ticks_since_shot")]
		public float ticks_since_shot
		{
			get { return _ticks_since_shot; }
			set { _ticks_since_shot = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
