/*
 * Announces a change to one friend entry, carrying the updated pFriend and a flag for whether to
 * show an alert; an absent flag reads as false.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pFriendUpdatedEvent")]
	public partial class pFriendUpdatedEvent : IExtensible
	{
		private pFriend _friend;
		[ProtoMember(1, Name = @"friend")]
		public pFriend friend
		{
			get { return _friend; }
			set { _friend = value; }
		}

		private bool _show_alert;
		[ProtoMember(2, Name = @"show_alert")]
		public bool show_alert
		{
			get { return _show_alert; }
			set { _show_alert = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
