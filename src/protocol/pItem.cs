/*
 * Describes an item by three ints, type, metadata and rgb, at tags 1 to 3. protobuf-net writes
 * each one as a plain varint.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pItem")]
	public partial class pItem : IExtensible
	{
		private int _type;
		[ProtoMember(1, Name = @"type", DataFormat = DataFormat.TwosComplement)]
		public int type
		{
			get { return _type; }
			set { _type = value; }
		}

		private int _metadata;
		[ProtoMember(2, Name = @"metadata", DataFormat = DataFormat.TwosComplement)]
		public int metadata
		{
			get { return _metadata; }
			set { _metadata = value; }
		}

		/// <summary>
		/// rgb is a signed int written without zigzag. Any value with the top bit set is therefore
		/// negative and takes ten bytes on the wire instead of at most five.
		/// </summary>
		private int _rgb;
		[ProtoMember(3, Name = @"rgb", DataFormat = DataFormat.TwosComplement)]
		public int rgb
		{
			get { return _rgb; }
			set { _rgb = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
