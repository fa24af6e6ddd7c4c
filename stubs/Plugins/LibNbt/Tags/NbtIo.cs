// Stand-in helper for LibNbt: reads and writes the big-endian numbers and strings of the NBT format.
using System;
using System.IO;
using System.Text;

namespace LibNbt.Tags
{
	internal static class NbtIo
	{
		public static byte[] ReadBytes(Stream stream, int count)
		{
			var buffer = new byte[count];
			var offset = 0;
			while (offset < count)
			{
				var read = stream.Read(buffer, offset, count - offset);
				if (read <= 0) throw new EndOfStreamException("NBT data ends inside a tag");
				offset += read;
			}
			return buffer;
		}

		public static byte ReadByte(Stream stream)
		{
			var b = stream.ReadByte();
			if (b < 0) throw new EndOfStreamException("NBT data ends inside a tag");
			return (byte) b;
		}

		public static short ReadShort(Stream stream)
		{
			var b = ReadBytes(stream, 2);
			return (short) (b[0] << 8 | b[1]);
		}

		public static int ReadInt(Stream stream)
		{
			var b = ReadBytes(stream, 4);
			return b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3];
		}

		public static long ReadLong(Stream stream)
		{
			var high = (uint) ReadInt(stream);
			var low = (uint) ReadInt(stream);
			return (long) ((ulong) high << 32 | low);
		}

		public static float ReadFloat(Stream stream)
		{
			return BitConverter.ToSingle(BitConverter.GetBytes(ReadInt(stream)), 0);
		}

		/// <summary>
		/// An unsigned 16-bit byte length, then the UTF-8 bytes.
		/// </summary>
		public static string ReadString(Stream stream)
		{
			var length = (ushort) ReadShort(stream);
			return Encoding.UTF8.GetString(ReadBytes(stream, length));
		}

		public static void WriteShort(Stream stream, short value)
		{
			stream.WriteByte((byte) (value >> 8));
			stream.WriteByte((byte) value);
		}

		public static void WriteInt(Stream stream, int value)
		{
			stream.WriteByte((byte) (value >> 24));
			stream.WriteByte((byte) (value >> 16));
			stream.WriteByte((byte) (value >> 8));
			stream.WriteByte((byte) value);
		}

		public static void WriteLong(Stream stream, long value)
		{
			WriteInt(stream, (int) (value >> 32));
			WriteInt(stream, (int) value);
		}

		public static void WriteFloat(Stream stream, float value)
		{
			WriteInt(stream, BitConverter.ToInt32(BitConverter.GetBytes(value), 0));
		}

		/// <summary>
		/// A null string is written as the empty one.
		/// </summary>
		public static void WriteString(Stream stream, string value)
		{
			var bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
			if (bytes.Length > ushort.MaxValue) throw new ArgumentException("NBT string longer than 65535 bytes");
			WriteShort(stream, (short) bytes.Length);
			stream.Write(bytes, 0, bytes.Length);
		}
	}
}
