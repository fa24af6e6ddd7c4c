/*
 * Protobuf-net message describing one effect entry: a pStatusEffectType (tag 1), an int level (tag
 * 2) and an int ticks_left count (tag 3). pStatusEffects holds a list of these.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pStatusEffect")]
	public partial class pStatusEffect : IExtensible
	{
		private pStatusEffectType _type;
		[ProtoMember(1, Name = @"type")]
		public pStatusEffectType type
		{
			get { return _type; }
			set { _type = value; }
		}

		private int _level;
		[ProtoMember(2, Name = @"level", DataFormat = DataFormat.TwosComplement)]
		public int level
		{
			get { return _level; }
			set { _level = value; }
		}

		/// <summary>
		/// Both ints use plain varints, so each value below 128 encodes in one byte.
		/// </summary>
		private int _ticks_left;
		[ProtoMember(3, Name = @"ticks_left", DataFormat = DataFormat.TwosComplement)]
		public int ticks_left
		{
			get { return _ticks_left; }
			set { _ticks_left = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
