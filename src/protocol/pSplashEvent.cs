/*
 * Protobuf-net message pairing a nested pMapPosition (tag 1) with an int potion_metadata value
 * (tag 2).
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pSplashEvent")]
	public partial class pSplashEvent : IExtensible
	{
		private pMapPosition _position;
		[ProtoMember(1, Name = @"position")]
		public pMapPosition position
		{
			get { return _position; }
			set { _position = value; }
		}

		/// <summary>
		/// Carried as an opaque plain-varint int; nothing here interprets its bits.
		/// </summary>
		private int _potion_metadata;
		[ProtoMember(2, Name = @"potion_metadata", DataFormat = DataFormat.TwosComplement)]
		public int potion_metadata
		{
			get { return _potion_metadata; }
			set { _potion_metadata = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
