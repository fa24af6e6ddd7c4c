/*
 * Message carrying a new weather state as field 1. If the field is never set, state reads as
 * Unknown, value 0.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pWeatherUpdatedEvent")]
	public partial class pWeatherUpdatedEvent : IExtensible
	{
		private pWeatherState _state;
		[ProtoMember(1, Name = @"state")]
		public pWeatherState state
		{
			get { return _state; }
			set { _state = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
