// Stand-in for the QuickLZ compressor: it hands the work to System.IO.Compression, so its format
// is Deflate's, not QuickLZ's. The game and the server stand-in both use it.
using System.IO;
using System.IO.Compression;

public class QuickLZ
{
	public static byte[] compress(byte[] source, int level)
	{
		MemoryStream packed = new MemoryStream();
		using (DeflateStream deflate = new DeflateStream(packed, CompressionMode.Compress))
		{
			deflate.Write(source, 0, source.Length);
		}
		return packed.ToArray();
	}

	public static byte[] decompress(byte[] source)
	{
		MemoryStream unpacked = new MemoryStream();
		using (DeflateStream inflate = new DeflateStream(new MemoryStream(source), CompressionMode.Decompress))
		{
			inflate.CopyTo(unpacked);
		}
		return unpacked.ToArray();
	}
}
