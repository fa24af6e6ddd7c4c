// Stand-in for LibNbt's NbtList: a named NBT TAG_List, unnamed tags of one kind after their kind byte and count.
using System.Collections.Generic;
using System.IO;

namespace LibNbt.Tags
{
	public class NbtList : NbtTag
	{
		private NbtTagType _listType;

		public NbtList()
			: this(string.Empty)
		{
		}

		public NbtList(string name)
			: this(name, new List<NbtTag>(), NbtTagType.TAG_End)
		{
		}

		/// <summary>
		/// listType is the kind written for the list while it is empty. A list that holds tags is
		/// written with the kind of its first tag, so the data read back is what was put in.
		/// </summary>
		public NbtList(string name, List<NbtTag> tags, NbtTagType listType)
		{
			Name = name;
			Tags = tags;
			_listType = listType;
		}

		public List<NbtTag> Tags { get; private set; }

		public NbtTag this[int index]
		{
			get { return Tags[index]; }
		}

		/// <summary>
		/// The tag at that index as T; InvalidCastException when it is of another kind.
		/// </summary>
		public T Get<T>(int index) where T : NbtTag
		{
			return (T) Tags[index];
		}

		internal override NbtTagType TagType
		{
			get { return NbtTagType.TAG_List; }
		}

		internal override void ReadPayload(Stream stream)
		{
			_listType = (NbtTagType) NbtIo.ReadByte(stream);
			var count = NbtIo.ReadInt(stream);
			Tags = new List<NbtTag>(count > 0 ? count : 0);
			for (var i = 0; i < count; i++)
			{
				var tag = Create(_listType);
				tag.ReadPayload(stream);
				Tags.Add(tag);
			}
		}

		internal override void WritePayload(Stream stream)
		{
			var type = Tags.Count > 0 ? Tags[0].TagType : _listType;
			foreach (var tag in Tags)
			{
				if (tag.TagType != type) throw new InvalidDataException("NBT list '" + Name + "' mixes tag kinds");
			}
			stream.WriteByte((byte) type);
			NbtIo.WriteInt(stream, Tags.Count);
			foreach (var tag in Tags)
			{
				tag.WritePayload(stream);
			}
		}
	}
}
