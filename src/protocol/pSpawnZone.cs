/*
 * Protobuf-net message holding a name string (tag 1), a repeated list of language strings (tag 2)
 * and a forced flag (tag 3); pRoom keeps these in its spawn_zones list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pSpawnZone")]
	public partial class pSpawnZone : IExtensible
	{
		private string _name = "";
		[ProtoMember(1, Name = @"name")]
		[DefaultValue("")]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// Repeated strings: each entry is written as its own tag 2 field, and decoding appends
		/// them in order.
		/// </summary>
		private readonly List<string> _language = new List<string>();
		[ProtoMember(2, Name = @"language")]
		public List<string> language
		{
			get { return _language; }
		}

		private bool _is_forced;
		[ProtoMember(3, Name = @"is_forced")]
		public bool is_forced
		{
			get { return _is_forced; }
			set { _is_forced = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
