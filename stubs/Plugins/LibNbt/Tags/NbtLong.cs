// Stand-in for LibNbt's NbtLong: a named NBT TAG_Long tag holding one long.
using System.IO;

namespace LibNbt.Tags
{
	public class NbtLong : NbtTag
	{
		public NbtLong(string name, long value)
		{
			Name = name;
			Value = value;
		}

		public long Value { get; set; }

		internal override NbtTagType TagType
		{
			get { return NbtTagType.TAG_Long; }
		}

		internal override void ReadPayload(Stream stream)
		{
			Value = NbtIo.ReadLong(stream);
		}

		internal override void WritePayload(Stream stream)
		{
			NbtIo.WriteLong(stream, Value);
		}
	}
}
