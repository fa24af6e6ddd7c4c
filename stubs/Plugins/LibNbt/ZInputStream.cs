// Stand-in for the zlib input stream that LibNbt's region reader uses: inflates zlib-wrapped (RFC 1950) data.
using System;
using System.IO;
using System.IO.Compression;

namespace LibNbt
{
	public class ZInputStream : Stream
	{
		private readonly DeflateStream _inflater;

		/// <summary>
		/// Reads the two-byte zlib header at once; the Adler-32 trailer after the deflate data is
		/// left unread.
		/// </summary>
		public ZInputStream(Stream input)
		{
			var cmf = input.ReadByte();
			var flg = input.ReadByte();
			if (cmf < 0 || flg < 0 || (cmf & 0x0F) != 8 || (cmf << 8 | flg) % 31 != 0 || (flg & 0x20) != 0)
			{
				throw new InvalidDataException("Not a zlib stream");
			}
			_inflater = new DeflateStream(input, CompressionMode.Decompress);
		}

		public override bool CanRead
		{
			get { return true; }
		}

		public override bool CanSeek
		{
			get { return false; }
		}

		public override bool CanWrite
		{
			get { return false; }
		}

		public override long Length
		{
			get { throw new NotSupportedException(); }
		}

		public override long Position
		{
			get { throw new NotSupportedException(); }
			set { throw new NotSupportedException(); }
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			return _inflater.Read(buffer, offset, count);
		}

		public override void Flush()
		{
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			throw new NotSupportedException();
		}

		public override void SetLength(long value)
		{
			throw new NotSupportedException();
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			throw new NotSupportedException();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) _inflater.Dispose();
			base.Dispose(disposing);
		}
	}
}
