/*
 * Protobuf-net message pairing a nested pChunkPosition (tag 1) with a title string (tag 2).
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pSetChunkTitleAction")]
	public partial class pSetChunkTitleAction : IExtensible
	{
		private pChunkPosition _chunk_position;
		[ProtoMember(1, Name = @"chunk_position")]
		public pChunkPosition chunk_position
		{
			get { return _chunk_position; }
			set { _chunk_position = value; }
		}

		/// <summary>
		/// Empty by default; an empty title is not written, so on the receiving side it cannot be
		/// told from an omitted one.
		/// </summary>
		private string _title = "";
		[ProtoMember(2, Name = @"title")]
		[DefaultValue("")]
		public string title
		{
			get { return _title; }
			set { _title = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
