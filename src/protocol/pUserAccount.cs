/*
 * Account state for one user: nested pUserInfo, coins, privilege flag, purchase and payable-task
 * lists, regular-bonus progress and time left, chunk sharing and user_id, as fields 1 to 9. Only
 * shares_chunks_with_friends is optional. It uses a nullable backing field plus the Specified,
 * ShouldSerialize and Reset hooks that protobuf-net consults, so an explicit false can be told
 * apart from no value at all.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pUserAccount")]
	public partial class pUserAccount : IExtensible
	{
		private pUserInfo _user_info;
		[ProtoMember(1, Name = @"user_info")]
		public pUserInfo user_info
		{
			get { return _user_info; }
			set { _user_info = value; }
		}

		private long _coins;
		[ProtoMember(2, Name = @"coins", DataFormat = DataFormat.TwosComplement)]
		public long coins
		{
			get { return _coins; }
			set { _coins = value; }
		}

		private bool _is_privileged;
		[ProtoMember(3, Name = @"is_privileged")]
		public bool is_privileged
		{
			get { return _is_privileged; }
			set { _is_privileged = value; }
		}

		/// <summary>
		/// Get-only list, created once; payable_tasks below works the same way, so entries are
		/// added in place.
		/// </summary>
		private readonly List<pPurchase> _purchases = new List<pPurchase>();
		[ProtoMember(4, Name = @"purchases")]
		public List<pPurchase> purchases
		{
			get { return _purchases; }
		}

		private readonly List<pPayableTask> _payable_tasks = new List<pPayableTask>();
		[ProtoMember(5, Name = @"payable_tasks")]
		public List<pPayableTask> payable_tasks
		{
			get { return _payable_tasks; }
		}

		private int _regular_bonus_progress;
		[ProtoMember(6, Name = @"regular_bonus_progress", DataFormat = DataFormat.TwosComplement)]
		public int regular_bonus_progress
		{
			get { return _regular_bonus_progress; }
			set { _regular_bonus_progress = value; }
		}

		private long _regular_bonus_time_left;
		[ProtoMember(7, Name = @"regular_bonus_time_left", DataFormat = DataFormat.TwosComplement)]
		public long regular_bonus_time_left
		{
			get { return _regular_bonus_time_left; }
			set { _regular_bonus_time_left = value; }
		}

		/// <summary>
		/// Null means absent, and the getter then reports false, so read
		/// shares_chunks_with_friendsSpecified to tell absent from an explicit false.
		/// </summary>
		private bool? _shares_chunks_with_friends;
		[ProtoMember(8, Name = @"shares_chunks_with_friends")]
		public bool shares_chunks_with_friends
		{
			get { return _shares_chunks_with_friends ?? false; }
			set { _shares_chunks_with_friends = value; }
		}
		[XmlIgnore, Browsable(false)]
		public bool shares_chunks_with_friendsSpecified
		{
			get { return _shares_chunks_with_friends != null; }
			// Acts only when the flag actually flips: setting it true on a null field stores the
			// getter's false, and setting it false clears the field to null. Example: on a fresh
			// object, Specified = true yields value false with Specified true, and setting true
			// again changes nothing.
			set { if (value == (_shares_chunks_with_friends == null)) _shares_chunks_with_friends = value ? shares_chunks_with_friends : (bool?)null; }
		}
		/// <summary>
		/// protobuf-net calls this to decide whether field 8 is written, so an explicit false is
		/// sent and an absent value is not.
		/// </summary>
		private bool ShouldSerializeshares_chunks_with_friends() { return shares_chunks_with_friendsSpecified; }
		private void Resetshares_chunks_with_friends() { shares_chunks_with_friendsSpecified = false; }

		private long _user_id;
		[ProtoMember(9, Name = @"user_id", DataFormat = DataFormat.TwosComplement)]
		public long user_id
		{
			get { return _user_id; }
			set { _user_id = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
