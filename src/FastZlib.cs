/*
 * Decompresses zlib data from a byte buffer or a file. When NativePlugins.initialized is true it
 * uses native internal-call routines; otherwise it uses BestHTTP's ZlibStreamUtil. Paths are
 * passed to the native side as UTF-8 bytes.
 */
using System.IO;
using System.Text;
using BestHTTP.Decompression.Zlib;
using System.Runtime.CompilerServices;

namespace President
{
	public static class FastZlib
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		static extern byte[] fast_zlib_uncompress(byte[] buffer);
		
		[MethodImpl(MethodImplOptions.InternalCall)]
		static extern byte[] fast_zlib_uncompress_to_file(byte[] buffer, byte[] path);

		[MethodImpl(MethodImplOptions.InternalCall)]
		static extern byte[] fast_zlib_uncompress_file_to_file(byte[] inPath, byte[] path);
		
		/// <summary>
		/// One lock is shared by both file-writing methods, so only one of them runs at a time. The
		/// buffer-only Uncompress is not locked.
		/// </summary>
		static object syncRoot = new object();

		public static byte[] Uncompress(byte[] buffer)
		{
			if(NativePlugins.initialized)
			{
				var r = fast_zlib_uncompress(buffer);
				return r;
			}
			else
			{
				// Managed fallback used when the native plugins have not been initialized.
				return ZlibStreamUtil.UncompressBuffer(buffer);
			}
		}
		
		public static void UncompressToFile(byte[] buffer, string path)
		{
			lock (syncRoot) {
				if (NativePlugins.initialized) {
					fast_zlib_uncompress_to_file (buffer, Encoding.UTF8.GetBytes (path));
				} else {
					// The whole result is held in memory before it is written to the file.
					File.WriteAllBytes (path, ZlibStreamUtil.UncompressBuffer (buffer));
				}
			}
		}
		
		public static void UncompressFileToFile(string inPath, string path)
		{
			lock (syncRoot) {
				if (NativePlugins.initialized) {
					fast_zlib_uncompress_file_to_file (Encoding.UTF8.GetBytes (inPath), Encoding.UTF8.GetBytes (path)); 
				} else {
					var bytes = File.ReadAllBytes (inPath);
					File.WriteAllBytes (path, ZlibStreamUtil.UncompressBuffer (bytes));
				}
			}
		}
	}
}
