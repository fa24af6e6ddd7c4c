// Stands in for the zlib library's ZOutputStream: writes zlib-compressed data at a compression level, and closes the stream beneath when closed (the deflating is SharpZipLib's).
using System.IO;
using ICSharpCode.SharpZipLib.Zip.Compression;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

public class ZOutputStream : DeflaterOutputStream {
	public ZOutputStream (Stream output, int level) : base (output, new Deflater (level))
	{
	}
}
