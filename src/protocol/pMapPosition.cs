/*
 * Position and facing on the map: a pChunkPosition (tag 1), float x, y and z (tags 2 to 4) and int
 * yaw and pitch (tags 5 and 6).
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pMapPosition")]
	public partial class pMapPosition : IExtensible
	{
		private pChunkPosition _chunk_position;
		[ProtoMember(1, Name = @"chunk_position")]
		public pChunkPosition chunk_position
		{
			get { return _chunk_position; }
			set { _chunk_position = value; }
		}

		/// <summary>
		/// protobuf writes floats as fixed four-byte values, so x, y and z each cost four bytes
		/// plus a key, whatever their size.
		/// </summary>
		private float _x;
		[ProtoMember(2, Name = @"x")]
		public float x
		{
			get { return _x; }
			set { _x = value; }
		}

		private float _y;
		[ProtoMember(3, Name = @"y")]
		public float y
		{
			get { return _y; }
			set { _y = value; }
		}

		private float _z;
		[ProtoMember(4, Name = @"z")]
		public float z
		{
			get { return _z; }
			set { _z = value; }
		}

		/// <summary>
		/// yaw and pitch are whole ints sent as plain varints, so they have no fractional part and
		/// a negative angle costs ten bytes.
		/// </summary>
		private int _yaw;
		[ProtoMember(5, Name = @"yaw", DataFormat = DataFormat.TwosComplement)]
		public int yaw
		{
			get { return _yaw; }
			set { _yaw = value; }
		}

		private int _pitch;
		[ProtoMember(6, Name = @"pitch", DataFormat = DataFormat.TwosComplement)]
		public int pitch
		{
			get { return _pitch; }
			set { _pitch = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
