/*
 * Rejects a move with an ActionError code plus a rollback_position of type pMapPosition, as fields
 * one and two. A null rollback_position means field two is absent.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pPlayerMoveFailedEvent")]
	public partial class pPlayerMoveFailedEvent : IExtensible
	{
		private ActionError _error_code;
		[ProtoMember(1, Name = @"error_code")]
		public ActionError error_code
		{
			get { return _error_code; }
			set { _error_code = value; }
		}

		private pMapPosition _rollback_position;
		[ProtoMember(2, Name = @"rollback_position")]
		public pMapPosition rollback_position
		{
			get { return _rollback_position; }
			set { _rollback_position = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
