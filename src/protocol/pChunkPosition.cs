/*
 * Identifies a chunk by integer x and z coordinates for protobuf-net and converts implicitly to
 * the map's Vector2i key.
 */
using System;
using Planet.Tools.Map;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pChunkPosition")]
	public partial class pChunkPosition : IExtensible
	{
		private int _x;
		[ProtoMember(1, Name = @"x", DataFormat = DataFormat.TwosComplement)]
		public int x
		{
			get { return _x; }
			set { _x = value; }
		}

		private int _z;
		[ProtoMember(2, Name = @"z", DataFormat = DataFormat.TwosComplement)]
		public int z
		{
			get { return _z; }
			set { _z = value; }
		}

		/// <summary>
		/// The chunk's column on the map, as the map keys its chunks.
		/// </summary>
		public static implicit operator Vector2i(pChunkPosition position)
		{
			// x becomes the first component and z the second; a null position throws
			// NullReferenceException because the operator reads its members without a check.
			return new Vector2i(position.x, position.z);
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
