/*
 * Computes a file's MD5 hash as raw bytes or as a lowercase hex string, and reads a file's length.
 */
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace President
{
	public static class FileExtensions
	{
		public static string ComputeHashText(string path)
		{
			var hash = ComputeHash(path);
			var hashText = new StringBuilder();
			foreach (var h in hash) {
				// "x2" gives two lowercase hex digits per byte, so a 16-byte MD5 becomes 32
				// characters.
				hashText.Append(h.ToString("x2"));
			}
			return hashText.ToString();
		}
		
		public static byte[] ComputeHash(string path)
		{
			var md5 = MD5.Create();
			try {  
				using(var stream = File.Open(path, FileMode.Open, FileAccess.Read))
				{
					var result = md5.ComputeHash(stream);
					return result;
				}
			}catch(System.Exception e) 
			{  
				// Any open or read failure is reported and an empty array is returned, so
				// ComputeHashText then returns an empty string.
				ExceptionDebugger.DetectUnsupportedException(e);
				return new byte[]{};
			}
		}
	}
}


public class FileWrapper : System.Object
{
	public static long GetFileLength(string path)
	{
		return new FileInfo(path).Length;
	}
}
