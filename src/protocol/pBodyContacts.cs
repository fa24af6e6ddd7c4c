/*
 * Protobuf message of six independent flags about what a body touches: water, water at the head,
 * lava, fire, cactus and a wall. Each flag is its own field, numbered 1 to 6, and every flag
 * starts false.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pBodyContacts")]
	public partial class pBodyContacts : IExtensible
	{
		private bool _in_water;
		[ProtoMember(1, Name = @"in_water")]
		public bool in_water
		{
			get { return _in_water; }
			set { _in_water = value; }
		}

		/// <summary>
		/// head_in_water and in_water are separate fields; nothing here makes one imply the other.
		/// </summary>
		private bool _head_in_water;
		[ProtoMember(2, Name = @"head_in_water")]
		public bool head_in_water
		{
			get { return _head_in_water; }
			set { _head_in_water = value; }
		}

		private bool _in_lava;
		[ProtoMember(3, Name = @"in_lava")]
		public bool in_lava
		{
			get { return _in_lava; }
			set { _in_lava = value; }
		}

		private bool _in_fire;
		[ProtoMember(4, Name = @"in_fire")]
		public bool in_fire
		{
			get { return _in_fire; }
			set { _in_fire = value; }
		}

		private bool _touches_cactus;
		[ProtoMember(5, Name = @"touches_cactus")]
		public bool touches_cactus
		{
			get { return _touches_cactus; }
			set { _touches_cactus = value; }
		}

		private bool _walled;
		[ProtoMember(6, Name = @"walled")]
		public bool walled
		{
			get { return _walled; }
			set { _walled = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
