// Stand-in for the zlib output stream that LibNbt's region writer uses: deflates into zlib-wrapped (RFC 1950) data.
using System;
using System.IO;
using System.IO.Compression;

namespace LibNbt
{
	public class ZOutputStream : Stream
	{
		private const uint AdlerModulo = 65521;

		private readonly Stream _output;
		private readonly DeflateStream _deflater;
		private uint _adlerA = 1;
		private uint _adlerB;
		private bool _closed;

		/// <summary>
		/// level is zlib's 0 to 9: 0 stores without compression, 1 to 3 favour speed, the rest
		/// favour size. Closing this stream ends the zlib data and closes output.
		/// </summary>
		public ZOutputStream(Stream output, int level)
		{
			_output = output;
			var compression = level == 0
				? CompressionLevel.NoCompression
				: level <= 3 ? CompressionLevel.Fastest : CompressionLevel.Optimal;
			// CMF 0x78 is deflate with a 32K window; FLG is chosen so that CMF*256+FLG is a
			// multiple of 31, with the level hint in its top two bits.
			var levelHint = level <= 1 ? 0 : level <= 5 ? 1 : level == 6 ? 2 : 3;
			var flg = levelHint << 6;
			flg += 31 - (0x78 << 8 | flg) % 31;
			_output.WriteByte(0x78);
			_output.WriteByte((byte) flg);
			_deflater = new DeflateStream(_output, compression, true);
		}

		public override bool CanRead
		{
			get { return false; }
		}

		public override bool CanSeek
		{
			get { return false; }
		}

		public override bool CanWrite
		{
			get { return !_closed; }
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

		public override void Write(byte[] buffer, int offset, int count)
		{
			for (var i = offset; i < offset + count; i++)
			{
				_adlerA = (_adlerA + buffer[i]) % AdlerModulo;
				_adlerB = (_adlerB + _adlerA) % AdlerModulo;
			}
			_deflater.Write(buffer, offset, count);
		}

		public override void Flush()
		{
			_deflater.Flush();
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			throw new NotSupportedException();
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			throw new NotSupportedException();
		}

		public override void SetLength(long value)
		{
			throw new NotSupportedException();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && !_closed)
			{
				_closed = true;
				_deflater.Dispose();
				var adler = _adlerB << 16 | _adlerA;
				_output.WriteByte((byte) (adler >> 24));
				_output.WriteByte((byte) (adler >> 16));
				_output.WriteByte((byte) (adler >> 8));
				_output.WriteByte((byte) adler);
				_output.Close();
			}
			base.Dispose(disposing);
		}
	}
}
