/*
 * Request that changes account settings: nickname, skin, gender, age, is_away and fcm_id as fields
 * 1 to 6. None of these has a Specified flag, unlike the optional members of pUserInfo, so an
 * unset member here cannot be told apart from its default (empty string, 0 or false).
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pUpdateUserAccountAction")]
	public partial class pUpdateUserAccountAction : IExtensible
	{
		/// <summary>
		/// The field starts as an empty string, matching DefaultValue(""), so a new action holds no
		/// null nickname until null is assigned; fcm_id below does the same.
		/// </summary>
		private string _nickname = "";
		[ProtoMember(1, Name = @"nickname")]
		[DefaultValue("")]
		public string nickname
		{
			get { return _nickname; }
			set { _nickname = value; }
		}

		private long _skin;
		[ProtoMember(2, Name = @"skin", DataFormat = DataFormat.TwosComplement)]
		public long skin
		{
			get { return _skin; }
			set { _skin = value; }
		}

		private bool _gender;
		[ProtoMember(3, Name = @"gender")]
		public bool gender
		{
			get { return _gender; }
			set { _gender = value; }
		}

		private int _age;
		[ProtoMember(4, Name = @"age", DataFormat = DataFormat.TwosComplement)]
		public int age
		{
			get { return _age; }
			set { _age = value; }
		}

		private bool _is_away;
		[ProtoMember(5, Name = @"is_away")]
		public bool is_away
		{
			get { return _is_away; }
			set { _is_away = value; }
		}

		private string _fcm_id = "";
		[ProtoMember(6, Name = @"fcm_id")]
		[DefaultValue("")]
		public string fcm_id
		{
			get { return _fcm_id; }
			set { _fcm_id = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
