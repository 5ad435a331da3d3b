/*
 * Tests Cipher's AES helpers and its RSA signature check. Every key and IV pair in Cipher must
 * round-trip a small JSON body through both decrypt overloads, and text sealed with one key must
 * not open under another. verify must accept only a SHA-256 PKCS#1 signature made with the key set
 * in Cipher.publicKey, over exactly the bytes given.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace President.Tests {
	public class CipherTests {
		[Fact]
		public void AesRoundTripsWithTheGamesKeysAndIvs() {
			var plain = Encoding.UTF8.GetBytes("{\"actions\": [1, 2, 3]}");
			// Each pair is the key and then the IV, in the order the encrypt and decrypt calls
			// take them.
			var pairs = new[] {
				new[] { Cipher.DEFAULT_NETWORKHASH, Cipher.DEFAULT_IV_128 },
				new[] { Cipher.ASSET_HASH, Cipher.ASSET_IV_128 },
				new[] { Cipher.LOCAL_HASH, Cipher.LOCAL_IV_128 },
			};
			foreach (var pair in pairs) {
				var sealedText = Cipher.EncryptRJ128ByteToString(pair[0], pair[1], plain);
				var bytes = Convert.FromBase64String(sealedText);
				// CBC with PKCS7 pads the 22 bytes to two blocks.
				Assert.Equal(32, bytes.Length);
				Assert.Equal(plain, Cipher.DecryptRJ128Byte(pair[0], pair[1], sealedText));
				// Both the Base64 string overload and the raw byte overload are checked.
				Assert.Equal(plain, Cipher.DecryptRJ128Byte(pair[0], pair[1], bytes));
			}
			// Another key does not open it.
			var network = Cipher.EncryptRJ128ByteToString(Cipher.DEFAULT_NETWORKHASH, Cipher.DEFAULT_IV_128, plain);
			// The same IV with a different key gives a different ciphertext.
			Assert.NotEqual(network, Cipher.EncryptRJ128ByteToString(Cipher.ASSET_HASH, Cipher.DEFAULT_IV_128, plain));
			// ThrowsAny accepts CryptographicException or any type derived from it.
			Assert.ThrowsAny<CryptographicException>(() => Cipher.DecryptRJ128Byte(Cipher.ASSET_HASH, Cipher.DEFAULT_IV_128, network));
		}

		[Fact]
		public void SignatureOfTheServersKeyVerifiesAndAnyOtherIsRefused() {
			// publicKey is static state, so it is saved here and restored in finally. Later tests
			// then see the value it had before.
			var saved = Cipher.publicKey;
			try {
				using (var server = RSA.Create(1024))
				using (var stranger = RSA.Create(1024)) {
					// publicKey takes the Base64 of the key in SubjectPublicKeyInfo form.
					Cipher.publicKey = Convert.ToBase64String(server.ExportSubjectPublicKeyInfo());
					var body = Encoding.UTF8.GetBytes("{\"response\": {}}");
					var signature = Convert.ToBase64String(server.SignData(body, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));

					Assert.True(Cipher.verify(body, signature));
					// A single trailing space in the body is enough to fail verification.
					Assert.False(Cipher.verify(Encoding.UTF8.GetBytes("{\"response\": {}} "), signature));
					var forged = Convert.ToBase64String(stranger.SignData(body, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
					Assert.False(Cipher.verify(body, forged));
					// Text that is not Base64, and a null signature, both give false rather than
					// throwing.
					Assert.False(Cipher.verify(body, "not a signature"));
					Assert.False(Cipher.verify(body, null));
				}
			} finally {
				Cipher.publicKey = saved;
			}
		}
	}
}
