/*
 * Describes a process state as an active flag plus start and end values held as 64-bit plain
 * varints, fields one to three. Nothing in the class ties the three together, so each can be set
 * on its own.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pProcess")]
	public partial class pProcess : IExtensible
	{
		private bool _is_active;
		[ProtoMember(1, Name = @"is_active")]
		public bool is_active
		{
			get { return _is_active; }
			set { _is_active = value; }
		}

		private long _start_time;
		[ProtoMember(2, Name = @"start_time", DataFormat = DataFormat.TwosComplement)]
		public long start_time
		{
			get { return _start_time; }
			set { _start_time = value; }
		}

		private long _end_time;
		[ProtoMember(3, Name = @"end_time", DataFormat = DataFormat.TwosComplement)]
		public long end_time
		{
			get { return _end_time; }
			set { _end_time = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
