// Part of the engine stand-in: the PNG reading and writing behind Texture2D.EncodeToPNG and LoadImage (8-bit images, no interlace).
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	internal static class PngCodec
	{
		private static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
		private static uint[] _crcTable;

		// Texture rows run bottom to top, PNG rows top to bottom.
		public static byte[] Encode(int width, int height, Color32[] pixels)
		{
			var raw = new byte[(width * 4 + 1) * height];
			var o = 0;
			// Every row starts with filter byte 0 (none), so, unlike encoders that choose a filter
			// for each row, no filtering is tried before compression.
			for (var y = height - 1; y >= 0; y--)
			{
				raw[o++] = 0;
				for (var x = 0; x < width; x++)
				{
					var c = pixels[y * width + x];
					raw[o++] = c.r;
					raw[o++] = c.g;
					raw[o++] = c.b;
					raw[o++] = c.a;
				}
			}

			var output = new MemoryStream();
			output.Write(Signature, 0, Signature.Length);
			var header = new byte[13];
			WriteBigEndian(header, 0, (uint)width);
			WriteBigEndian(header, 4, (uint)height);
			header[8] = 8;
			// Colour type 6 at depth 8 means the output is always 8-bit RGBA, whatever the source
			// texture's format.
			header[9] = 6;
			WriteChunk(output, "IHDR", header);
			WriteChunk(output, "IDAT", Compress(raw));
			WriteChunk(output, "IEND", new byte[0]);
			return output.ToArray();
		}

		public static bool TryDecode(byte[] data, out int width, out int height, out Color32[] pixels)
		{
			width = height = 0;
			pixels = null;
			if (data == null || data.Length < Signature.Length + 25)
			{
				return false;
			}
			for (var i = 0; i < Signature.Length; i++)
			{
				if (data[i] != Signature[i])
				{
					return false;
				}
			}

			int bitDepth = 0, colorType = 0, interlace = 0;
			byte[] palette = null, paletteAlpha = null;
			var idat = new MemoryStream();
			var pos = Signature.Length;
			while (pos + 8 <= data.Length)
			{
				var length = (int)ReadBigEndian(data, pos);
				var type = Encoding.ASCII.GetString(data, pos + 4, 4);
				var start = pos + 8;
				if (length < 0 || start + length > data.Length)
				{
					return false;
				}
				switch (type)
				{
					case "IHDR":
						width = (int)ReadBigEndian(data, start);
						height = (int)ReadBigEndian(data, start + 4);
						bitDepth = data[start + 8];
						colorType = data[start + 9];
						interlace = data[start + 12];
						break;
					case "PLTE":
						palette = new byte[length];
						Array.Copy(data, start, palette, 0, length);
						break;
					case "tRNS":
						paletteAlpha = new byte[length];
						Array.Copy(data, start, paletteAlpha, 0, length);
						break;
					case "IDAT":
						idat.Write(data, start, length);
						break;
				}
				if (type == "IEND")
				{
					break;
				}
				// The four CRC bytes after each chunk are skipped without being checked, so a
				// damaged chunk is not caught here, though the PNG format defines that CRC for
				// exactly that purpose.
				pos = start + length + 4;
			}

			int channels;
			switch (colorType)
			{
				case 0: channels = 1; break;
				case 2: channels = 3; break;
				case 3: channels = 1; break;
				case 4: channels = 2; break;
				case 6: channels = 4; break;
				default: return false;
			}
			if (bitDepth != 8 || interlace != 0 || width <= 0 || height <= 0 || (colorType == 3 && palette == null))
			{
				return false;
			}

			var stride = width * channels;
			var raw = new byte[stride * height];
			try
			{
				var inflated = Decompress(idat.ToArray());
				var previous = new byte[stride];
				var src = 0;
				for (var y = 0; y < height; y++)
				{
					var filter = inflated[src++];
					var row = new byte[stride];
					Array.Copy(inflated, src, row, 0, stride);
					src += stride;
					Unfilter(filter, row, previous, channels);
					Array.Copy(row, 0, raw, y * stride, stride);
					previous = row;
				}
			}
			catch (Exception)
			{
				return false;
			}

			pixels = new Color32[width * height];
			for (var y = 0; y < height; y++)
			{
				var rowStart = y * stride;
				var target = (height - 1 - y) * width;
				for (var x = 0; x < width; x++)
				{
					var p = rowStart + x * channels;
					byte r, g, b, a = 255;
					switch (colorType)
					{
						case 0:
							r = g = b = raw[p];
							break;
						case 2:
							r = raw[p]; g = raw[p + 1]; b = raw[p + 2];
							break;
						case 3:
							var index = raw[p];
							r = palette[index * 3]; g = palette[index * 3 + 1]; b = palette[index * 3 + 2];
							if (paletteAlpha != null && index < paletteAlpha.Length)
							{
								a = paletteAlpha[index];
							}
							break;
						case 4:
							r = g = b = raw[p]; a = raw[p + 1];
							break;
						default:
							r = raw[p]; g = raw[p + 1]; b = raw[p + 2]; a = raw[p + 3];
							break;
					}
					pixels[target + x] = new Color32(r, g, b, a);
				}
			}
			return true;
		}

		private static void Unfilter(byte filter, byte[] row, byte[] previous, int bpp)
		{
			for (var i = 0; i < row.Length; i++)
			{
				int left = i >= bpp ? row[i - bpp] : 0;
				int up = previous[i];
				int upLeft = i >= bpp ? previous[i - bpp] : 0;
				int add;
				switch (filter)
				{
					case 0: add = 0; break;
					case 1: add = left; break;
					case 2: add = up; break;
					case 3: add = (left + up) / 2; break;
					case 4: add = Paeth(left, up, upLeft); break;
					default: throw new InvalidDataException("Unknown PNG filter");
				}
				row[i] = (byte)(row[i] + add);
			}
		}

		private static int Paeth(int a, int b, int c)
		{
			var p = a + b - c;
			var pa = Math.Abs(p - a);
			var pb = Math.Abs(p - b);
			var pc = Math.Abs(p - c);
			if (pa <= pb && pa <= pc)
			{
				return a;
			}
			return pb <= pc ? b : c;
		}

		// A zlib stream: two header bytes, the deflate data and the Adler-32 of the raw bytes.
		private static byte[] Compress(byte[] raw)
		{
			var output = new MemoryStream();
			output.WriteByte(0x78);
			output.WriteByte(0x9C);
			using (var deflate = new DeflateStream(output, CompressionMode.Compress, true))
			{
				deflate.Write(raw, 0, raw.Length);
			}
			uint a = 1, b = 0;
			foreach (var value in raw)
			{
				a = (a + value) % 65521;
				b = (b + a) % 65521;
			}
			var adler = new byte[4];
			WriteBigEndian(adler, 0, (b << 16) | a);
			output.Write(adler, 0, 4);
			return output.ToArray();
		}

		private static byte[] Decompress(byte[] zlib)
		{
			// The two zlib header bytes are skipped without being read, and the trailing Adler-32
			// is never compared, so this decoder checks neither, unlike a full zlib reader.
			using (var input = new MemoryStream(zlib, 2, zlib.Length - 2))
			using (var deflate = new DeflateStream(input, CompressionMode.Decompress))
			using (var output = new MemoryStream())
			{
				deflate.CopyTo(output);
				return output.ToArray();
			}
		}

		private static void WriteChunk(Stream output, string type, byte[] content)
		{
			var length = new byte[4];
			WriteBigEndian(length, 0, (uint)content.Length);
			output.Write(length, 0, 4);
			var typeBytes = Encoding.ASCII.GetBytes(type);
			output.Write(typeBytes, 0, 4);
			output.Write(content, 0, content.Length);
			var crc = Crc(Crc(0xFFFFFFFF, typeBytes), content) ^ 0xFFFFFFFF;
			var crcBytes = new byte[4];
			WriteBigEndian(crcBytes, 0, crc);
			output.Write(crcBytes, 0, 4);
		}

		private static uint Crc(uint crc, byte[] bytes)
		{
			if (_crcTable == null)
			{
				var table = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					var c = n;
					for (var k = 0; k < 8; k++)
					{
						c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
					}
					table[n] = c;
				}
				_crcTable = table;
			}
			foreach (var value in bytes)
			{
				crc = _crcTable[(crc ^ value) & 0xFF] ^ (crc >> 8);
			}
			return crc;
		}

		private static void WriteBigEndian(byte[] buffer, int offset, uint value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}

		private static uint ReadBigEndian(byte[] buffer, int offset)
		{
			return (uint)(buffer[offset] << 24 | buffer[offset + 1] << 16 | buffer[offset + 2] << 8 | buffer[offset + 3]);
		}
	}
}
