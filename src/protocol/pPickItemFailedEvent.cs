/*
 * Reports a failed pick-up as an ActionError code plus the entity id, so a receiver can tell which
 * of several pending pick-ups failed. Field numbers one and two fix the wire layout.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pPickItemFailedEvent")]
	public partial class pPickItemFailedEvent : IExtensible
	{
		private ActionError _error_code;
		[ProtoMember(1, Name = @"error_code")]
		public ActionError error_code
		{
			get { return _error_code; }
			set { _error_code = value; }
		}

		private long _entity_id;
		[ProtoMember(2, Name = @"entity_id", DataFormat = DataFormat.TwosComplement)]
		public long entity_id
		{
			get { return _entity_id; }
			set { _entity_id = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
