/*
 * Protobuf-net message describing one chunk entry: a nested pChunkPosition (tag 1), a title string
 * (tag 2), two long values (tags 3 and 4) and a bonus flag (tag 5). It is the element type of the
 * list in pRentedChunksEvent.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pRentedChunk")]
	public partial class pRentedChunk : IExtensible
	{
		private pChunkPosition _position;
		[ProtoMember(1, Name = @"position")]
		public pChunkPosition position
		{
			get { return _position; }
			set { _position = value; }
		}

		/// <summary>
		/// Empty by default, and because of DefaultValue("") it is omitted from the output while
		/// empty.
		/// </summary>
		private string _title = "";
		[ProtoMember(2, Name = @"title")]
		[DefaultValue("")]
		public string title
		{
			get { return _title; }
			set { _title = value; }
		}

		private long _rent_time_left;
		/// <summary>
		/// Both longs here use plain varints, so values up to 127 fit in one byte and a negative
		/// value costs ten.
		/// </summary>
		[ProtoMember(3, Name = @"rent_time_left", DataFormat = DataFormat.TwosComplement)]
		public long rent_time_left
		{
			get { return _rent_time_left; }
			set { _rent_time_left = value; }
		}

		private long _daily_rent_price;
		[ProtoMember(4, Name = @"daily_rent_price", DataFormat = DataFormat.TwosComplement)]
		public long daily_rent_price
		{
			get { return _daily_rent_price; }
			set { _daily_rent_price = value; }
		}

		private bool _is_bonus;
		[ProtoMember(5, Name = @"is_bonus")]
		public bool is_bonus
		{
			get { return _is_bonus; }
			set { _is_bonus = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
