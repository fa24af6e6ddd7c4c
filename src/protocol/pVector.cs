/*
 * Three-component float vector with x, y and z as fields 1 to 3. Each is written as a fixed
 * four-byte value, and all three start at 0.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pVector")]
	public partial class pVector : IExtensible
	{
		private float _x;
		[ProtoMember(1, Name = @"x")]
		public float x
		{
			get { return _x; }
			set { _x = value; }
		}

		private float _y;
		[ProtoMember(2, Name = @"y")]
		public float y
		{
			get { return _y; }
			set { _y = value; }
		}

		private float _z;
		[ProtoMember(3, Name = @"z")]
		public float z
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
