using System;

namespace President
{
	/// <summary>
	/// Makes the hashes that name new actions and models; the server keeps the hash it is sent.
	/// </summary>
	public class HashGenerator
	{
		public static readonly HashGenerator defaultGenerator = new HashGenerator();

		/// <summary>
		/// A new unique hash: the 32 lower-case hex digits of a random GUID.
		/// </summary>
		public string Generate()
		{
			return Guid.NewGuid().ToString("N");
		}
	}
}
