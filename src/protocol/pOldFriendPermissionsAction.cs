/*
 * Protobuf action with one boolean, old_permit_chunks_edit, under tag 1; false is the implicit
 * default, so an absent tag reads as false, and unknown tags are kept in the extension object.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pOldFriendPermissionsAction")]
	public partial class pOldFriendPermissionsAction : IExtensible
	{
		private bool _old_permit_chunks_edit;
		[ProtoMember(1, Name = @"old_permit_chunks_edit")]
		public bool old_permit_chunks_edit
		{
			get { return _old_permit_chunks_edit; }
			set { _old_permit_chunks_edit = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
