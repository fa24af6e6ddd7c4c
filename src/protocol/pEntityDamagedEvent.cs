/*
 * Reports damage to an entity: the ids of the damaged and attacking entities, the cause as a
 * pDamageType, and whether the hit was fatal.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pEntityDamagedEvent")]
	public partial class pEntityDamagedEvent : IExtensible
	{
		private long _entity_id;
		[ProtoMember(1, Name = @"entity_id", DataFormat = DataFormat.TwosComplement)]
		public long entity_id
		{
			get { return _entity_id; }
			set { _entity_id = value; }
		}

		private long _attacker_id;
		[ProtoMember(2, Name = @"attacker_id", DataFormat = DataFormat.TwosComplement)]
		public long attacker_id
		{
			get { return _attacker_id; }
			set { _attacker_id = value; }
		}

		/// <summary>
		/// An unset cause reads back as UNKNOWN, the zero member of pDamageType; an alias chosen by
		/// the sender arrives only as its numeric value.
		/// </summary>
		private pDamageType _damage_type;
		[ProtoMember(3, Name = @"damage_type")]
		public pDamageType damage_type
		{
			get { return _damage_type; }
			set { _damage_type = value; }
		}

		private bool _isFatal;
		[ProtoMember(4, Name = @"isFatal")]
		public bool isFatal
		{
			get { return _isFatal; }
			set { _isFatal = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
