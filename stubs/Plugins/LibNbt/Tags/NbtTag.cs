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
		/// Runs a path query from this tag (see TagQuery) and gives the tag found as T, or null when
		/// it is of another kind. The empty path gives this tag. A first "/Name" step names this tag
		/// itself and gives null when its name differs, so that testing every tag of a compound with
		/// Query("/Name") != null finds the child of that name. A later "/Name" step takes the child
		/// of that name and throws KeyNotFoundException when there is none; a "//Name" step takes
		/// the first tag of that name at or under the current one, the shallowest first, and throws
		/// KeyNotFoundException when there is none.
		/// </summary>
		public T Query<T>(string query) where T : NbtTag
		{
			return Query<T>(new TagQuery(query));
		}

		public T Query<T>(TagQuery query) where T : NbtTag
		{
			NbtTag current = this;
			for (var i = 0; i < query.Steps.Count; i++)
			{
				var step = query.Steps[i];
				if (step.AnyDepth)
				{
					current = current.FindAtAnyDepth(step.Name);
					if (current == null) throw new KeyNotFoundException("No tag '" + step.Name + "' at or under '" + Name + "'");
				}
				else if (i == 0)
				{
					if ((current.Name ?? string.Empty) != step.Name) return null;
				}
				else
				{
					var compound = current as NbtCompound;
					if (compound == null) throw new KeyNotFoundException("'" + current.Name + "' holds no tag '" + step.Name + "'");
					current = compound.Get<NbtTag>(step.Name);
				}
			}
			return current as T;
		}

		/// <summary>
		/// True when the query, run from this tag or from one of its children, finds a tag of
		/// kind T: "/Name" asks for a child of that name, "//Data/Name" for Name under a Data at
		/// or under this tag.
		/// </summary>
		public bool Contains<T>(string query) where T : NbtTag
		{
			var tagQuery = new TagQuery(query);
			if (Finds<T>(this, tagQuery)) return true;
			var compound = this as NbtCompound;
			return compound != null && compound.Tags.Exists(t => Finds<T>(t, tagQuery));
		}

		private static bool Finds<T>(NbtTag tag, TagQuery query) where T : NbtTag
		{
			try
			{
				return tag.Query<T>(query) != null;
			}
			catch (KeyNotFoundException)
			{
				return false;
			}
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

		/// <summary>
		/// This tag or the first tag under it with that name, searched level by level.
		/// </summary>
		private NbtTag FindAtAnyDepth(string name)
		{
			var level = new List<NbtTag> { this };
			while (level.Count > 0)
			{
				var next = new List<NbtTag>();
				foreach (var tag in level)
				{
					if (tag.Name == name) return tag;
					var compound = tag as NbtCompound;
					if (compound != null) next.AddRange(compound.Tags);
					var list = tag as NbtList;
					if (list != null) next.AddRange(list.Tags);
				}
				level = next;
			}
			return null;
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
