using System;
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

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
