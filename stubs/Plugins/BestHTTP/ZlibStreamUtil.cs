// Stand-in for BestHTTP's zlib helper: decompresses a zlib buffer with System.IO.Compression.ZLibStream.
using System.IO;
using System.IO.Compression;

namespace BestHTTP.Decompression.Zlib {
	public static class ZlibStreamUtil {
		public static byte[] UncompressBuffer(byte[] compressed) {
			using (var input = new ZLibStream(new MemoryStream(compressed), CompressionMode.Decompress))
			using (var output = new MemoryStream()) {
				input.CopyTo(output);
				return output.ToArray();
			}
		}
	}
}
