/*
 * Carries one availability flag as field one, with no presence flag, so false and unset read
 * alike.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pPortalStatusEvent")]
	public partial class pPortalStatusEvent : IExtensible
	{
		private bool _is_available;
		[ProtoMember(1, Name = @"is_available")]
		public bool is_available
		{
			get { return _is_available; }
			set { _is_available = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
