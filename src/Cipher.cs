using System;
using System.Security.Cryptography;
using System.Text;

namespace President
{
	/// <summary>
	/// Rijndael with a 128-bit block (AES) in CBC mode with PKCS7 padding; the key and IV strings
	/// are used as their UTF-8 bytes (a 16, 24 or 32 character key). Responses are signed with
	/// RSA (PKCS#1 v1.5, SHA-256) and checked against publicKey.
	/// </summary>
	public static class Cipher
	{
		public const string DEFAULT_NETWORKHASH = "NETWORK_HASH_PLACEHOLDER_32CHAR_";
		public const string DEFAULT_IV_128 = "NETIV_PLACEHOLDR";
		public const string LOCAL_HASH = CipherData.LOCAL_HASH;
		public const string LOCAL_IV_128 = CipherData.LOCAL_IV_128;
		public const string ASSET_HASH = "ASSET_HASH_PLACEHOLDER_32_CHARS_";
		public const string ASSET_IV_128 = "ASSETIV_PLCHOLDR";

		/// <summary>
		/// Base64 of the X.509 (SubjectPublicKeyInfo) RSA key that signs server responses. The
		/// start may point it at another server's key.
		/// </summary>
		public static string publicKey = CipherData.PUBLIC_KEY_STRING;

		/// <summary>
		/// Encrypts plain and returns the cipher text as Base64.
		/// </summary>
		public static string EncryptRJ128ByteToString(string key, string iv, byte[] plain)
		{
			using (var aes = CreateAes(key, iv))
			{
				return Convert.ToBase64String(aes.EncryptCbc(plain, aes.IV, PaddingMode.PKCS7));
			}
		}

		/// <summary>
		/// Decrypts Base64 cipher text.
		/// </summary>
		public static byte[] DecryptRJ128Byte(string key, string iv, string base64)
		{
			return DecryptRJ128Byte(key, iv, Convert.FromBase64String(base64.Trim()));
		}

		public static byte[] DecryptRJ128Byte(string key, string iv, byte[] encrypted)
		{
			using (var aes = CreateAes(key, iv))
			{
				return aes.DecryptCbc(encrypted, aes.IV, PaddingMode.PKCS7);
			}
		}

		/// <summary>
		/// True only when signature (Base64) is a valid signature of data by publicKey; a missing
		/// or malformed signature or key gives false.
		/// </summary>
		public static bool verify(byte[] data, string signature)
		{
			if (data == null || string.IsNullOrEmpty(signature) || string.IsNullOrEmpty(publicKey))
			{
				return false;
			}
			try
			{
				using (var rsa = RSA.Create())
				{
					rsa.ImportSubjectPublicKeyInfo(Convert.FromBase64String(publicKey), out _);
					return rsa.VerifyData(data, Convert.FromBase64String(signature.Trim()), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
				}
			}
			catch (FormatException)
			{
				return false;
			}
			catch (CryptographicException)
			{
				return false;
			}
		}

		static Aes CreateAes(string key, string iv)
		{
			var aes = Aes.Create();
			aes.Key = Encoding.UTF8.GetBytes(key);
			aes.IV = Encoding.UTF8.GetBytes(iv);
			return aes;
		}
	}
}
