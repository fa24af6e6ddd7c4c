// Stand-in for LibNbt's NbtFloat: a named NBT TAG_Float tag holding one float.
using System.IO;

namespace LibNbt.Tags
{
	public class NbtFloat : NbtTag
	{
		public NbtFloat(string name, float value)
		{
			Name = name;
			Value = value;
		}

		public float Value { get; set; }

		internal override NbtTagType TagType
		{
			get { return NbtTagType.TAG_Float; }
		}

		internal override void ReadPayload(Stream stream)
		{
			Value = NbtIo.ReadFloat(stream);
		}

		internal override void WritePayload(Stream stream)
		{
			NbtIo.WriteFloat(stream, Value);
		}
	}
}
