// Stand-in for LibNbt's NbtShort: a named NBT TAG_Short tag holding one short.
using System.IO;

namespace LibNbt.Tags
{
	public class NbtShort : NbtTag
	{
		public NbtShort(string name, short value)
		{
			Name = name;
			Value = value;
		}

		public short Value { get; set; }

		internal override NbtTagType TagType
		{
			get { return NbtTagType.TAG_Short; }
		}

		internal override void ReadPayload(Stream stream)
		{
			Value = NbtIo.ReadShort(stream);
		}

		internal override void WritePayload(Stream stream)
		{
			NbtIo.WriteShort(stream, Value);
		}
	}
}
