/*
 * Describes lightning by two ints, ttl (tag 1) and strikes_count (tag 2), each a plain varint.
 * pMapEntity carries one of these at tag 8.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pLightning")]
	public partial class pLightning : IExtensible
	{
		private int _ttl;
		[ProtoMember(1, Name = @"ttl", DataFormat = DataFormat.TwosComplement)]
		public int ttl
		{
			get { return _ttl; }
			set { _ttl = value; }
		}

		private int _strikes_count;
		[ProtoMember(2, Name = @"strikes_count", DataFormat = DataFormat.TwosComplement)]
		public int strikes_count
		{
			get { return _strikes_count; }
			set { _strikes_count = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
