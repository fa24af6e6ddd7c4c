// Stands in for the zlib library's ZInputStream: reads zlib-compressed data (the inflating is SharpZipLib's).
using System.IO;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

public class ZInputStream : InflaterInputStream {
	public ZInputStream (Stream input) : base (input)
	{
	}
}
