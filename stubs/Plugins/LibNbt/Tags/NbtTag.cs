// Stand-in for LibNbt's NbtTag: the base of the named NBT tags, with the path queries the game runs.
using System.Collections.Generic;
using System.IO;
using LibNbt.Queries;

namespace LibNbt.Tags
{
	public abstract class NbtTag
	{
		public string Name { get; set; }

		internal abstract NbtTagType TagType { get; }

		/// <summary>
		/// Runs a path query from this tag (see TagQuery). The first step names this tag itself: a
		/// tag of another name gives null. Each later step names a child of a compound; a missing
		/// child throws KeyNotFoundException. A found tag of another kind than T gives null.
		/// </summary>
		public T Query<T>(string query) where T : NbtTag
		{
			return Query<T>(new TagQuery(query));
		}

		public T Query<T>(TagQuery query) where T : NbtTag
		{
			var steps = query.Steps;
			if (steps.Count == 0) return this as T;
			if ((Name ?? string.Empty) != steps[0]) return null;
			NbtTag current = this;
			for (var i = 1; i < steps.Count; i++)
			{
				var compound = current as NbtCompound;
				if (compound == null) throw new KeyNotFoundException("'" + current.Name + "' holds no tag '" + steps[i] + "'");
				current = compound.Get<NbtTag>(steps[i]);
			}
			return current as T;
		}

		/// <summary>
		/// Writes the tag whole: its kind, its name and its payload.
		/// </summary>
		public void WriteTag(Stream stream)
		{
			stream.WriteByte((byte) TagType);
			NbtIo.WriteString(stream, Name);
			WritePayload(stream);
		}

		internal abstract void ReadPayload(Stream stream);

		internal abstract void WritePayload(Stream stream);

		/// <summary>
		/// A new empty tag of the kind that the id byte names.
		/// </summary>
		internal static NbtTag Create(NbtTagType type)
		{
			switch (type)
			{
				case NbtTagType.TAG_Byte:
					return new NbtByte(null, 0);
				case NbtTagType.TAG_Short:
					return new NbtShort(null, 0);
				case NbtTagType.TAG_Int:
					return new NbtInt(null, 0);
				case NbtTagType.TAG_Long:
					return new NbtLong(null, 0);
				case NbtTagType.TAG_Float:
					return new NbtFloat(null, 0);
				case NbtTagType.TAG_Byte_Array:
					return new NbtByteArray(null, new byte[0]);
				case NbtTagType.TAG_String:
					return new NbtString(null, string.Empty);
				case NbtTagType.TAG_List:
					return new NbtList();
				case NbtTagType.TAG_Compound:
					return new NbtCompound();
				default:
					throw new InvalidDataException("Unknown NBT tag type " + (int) type);
			}
		}
	}
}
