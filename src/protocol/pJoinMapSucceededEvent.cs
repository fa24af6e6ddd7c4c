/*
 * Reports a successful join with the joining pPlayer (tag 1) and a tick count (tag 2).
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pJoinMapSucceededEvent")]
	public partial class pJoinMapSucceededEvent : IExtensible
	{
		private pPlayer _player;
		[ProtoMember(1, Name = @"player")]
		public pPlayer player
		{
			get { return _player; }
			set { _player = value; }
		}

		/// <summary>
		/// A 64-bit signed counter written as a plain varint. pMapRejoinedEvent carries the same
		/// kind of tick at tag 3.
		/// </summary>
		private long _tick;
		[ProtoMember(2, Name = @"tick", DataFormat = DataFormat.TwosComplement)]
		public long tick
		{
			get { return _tick; }
			set { _tick = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
