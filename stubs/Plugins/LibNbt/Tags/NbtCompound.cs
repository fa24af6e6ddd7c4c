// Stand-in for LibNbt's NbtCompound: a named NBT TAG_Compound, named child tags ended by TAG_End.
using System.Collections.Generic;
using System.IO;

namespace LibNbt.Tags
{
	public class NbtCompound : NbtTag
	{
		public NbtCompound()
			: this(string.Empty)
		{
		}

		public NbtCompound(string name)
			: this(name, new List<NbtTag>())
		{
		}

		public NbtCompound(string name, List<NbtTag> tags)
		{
			Name = name;
			Tags = tags;
		}

		/// <summary>
		/// The children in the order they are written. Names are expected to differ; lookups take
		/// the first of a name.
		/// </summary>
		public List<NbtTag> Tags { get; private set; }

		internal override NbtTagType TagType
		{
			get { return NbtTagType.TAG_Compound; }
		}

		/// <summary>
		/// The child of that name as T: KeyNotFoundException when there is none, InvalidCastException
		/// when it is of another kind.
		/// </summary>
		public T Get<T>(string name) where T : NbtTag
		{
			var tag = Tags.Find(t => t.Name == name);
			if (tag == null) throw new KeyNotFoundException("No tag '" + name + "' in compound '" + Name + "'");
			return (T) tag;
		}

		/// <summary>
		/// Puts the tag under that name, in place of the child of that name if there is one.
		/// </summary>
		public void Set(string name, NbtTag tag)
		{
			tag.Name = name;
			var index = Tags.FindIndex(t => t.Name == name);
			if (index < 0) Tags.Add(tag);
			else Tags[index] = tag;
		}

		/// <summary>
		/// Reads the compound's name and children; the kind byte before them has already been read.
		/// </summary>
		public void ReadTag(Stream stream)
		{
			Name = NbtIo.ReadString(stream);
			ReadPayload(stream);
		}

		internal override void ReadPayload(Stream stream)
		{
			Tags = new List<NbtTag>();
			while (true)
			{
				var type = (NbtTagType) NbtIo.ReadByte(stream);
				if (type == NbtTagType.TAG_End) return;
				var tag = Create(type);
				tag.Name = NbtIo.ReadString(stream);
				tag.ReadPayload(stream);
				Tags.Add(tag);
			}
		}

		internal override void WritePayload(Stream stream)
		{
			foreach (var tag in Tags)
			{
				tag.WriteTag(stream);
			}
			stream.WriteByte((byte) NbtTagType.TAG_End);
		}
	}
}
