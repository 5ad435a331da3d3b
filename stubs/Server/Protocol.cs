// Part of the stand-in of the game's server (see GameServer.cs).
// The wire format as the client's ApiRequester writes and reads it:
//  request:  form field "data" = Base64(AES-CBC(key, Cipher.DEFAULT_IV_128, msgpack of the Api object)),
//            key = the player's key ("uh") or Cipher.DEFAULT_NETWORKHASH; no body for a request without
//            parameters.
//  answer:   body = Base64(AES-CBC(key, IV, zlib(msgpack of the ApiResponse<T> envelope))), header
//            X-SIGNATURE = Base64(RSA-SHA256 PKCS#1 signature of the uncompressed msgpack) made with this
//            server's own key.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using President;
using President.Networking;

namespace ServerStandIn {
	sealed class Protocol : IDisposable {
		readonly RSA m_rsa = RSA.Create(2048);

		// Base64 of the X.509 SubjectPublicKeyInfo, the form Cipher.publicKey takes.
		public string publicKey { get; private set; }

		public Protocol() {
			publicKey = Convert.ToBase64String(m_rsa.ExportSubjectPublicKeyInfo());
		}

		public void Dispose() {
			m_rsa.Dispose();
		}

		// Reads the posted data into a new request object of one of the path's classes, trying each key in
		// turn (the player's, then the default one, unless the class always takes the default one); entry and
		// usedKey tell which class and key fit. The object is made without its constructor and filled by the
		// game's own reader, as the client's serializer wrote it.
		public Api ReadRequest(List<ApiEntry> entries, string data, string playerKey, out ApiEntry entry, out string usedKey) {
			Exception last = null;
			foreach (var key in new[] { playerKey, Cipher.DEFAULT_NETWORKHASH }) {
				if (string.IsNullOrEmpty(key)) continue;
				object tree;
				try {
					tree = MsgPack.MsgPack.Deserialize(Cipher.DecryptRJ128Byte(key, Cipher.DEFAULT_IV_128, data));
				} catch (Exception e) when (e is CryptographicException || e is FormatException || e is MessagePack.MessagePackSerializationException) {
					last = e;
					continue;
				}
				foreach (var candidate in entries) {
					if (candidate.useDefaultKey && key != Cipher.DEFAULT_NETWORKHASH) continue;
					var api = (Api)RuntimeHelpers.GetUninitializedObject(candidate.apiType);
					try {
						ObjSerializer.DeserializeImpl(null, candidate.apiType, new DeserializationRoot(tree), api);
					} catch (System.Runtime.Serialization.SerializationException e) {
						last = e;
						continue;
					}
					entry = candidate;
					usedKey = key;
					return api;
				}
			}
			throw new InvalidDataException("the posted data reads as no request of this path: " + (last != null ? last.Message : ""), last);
		}

		// The envelope ApiResponse<T> around response (a plain tree already checked against T), as msgpack.
		// currentGold is the player's gold, sent when the call changed it (-1: not sent).
		public static byte[] Envelope(Type responseType, object response, Error error, int version, List<AssetVersionInfo> assetVersion, List<object> actions, int currentGold = -1) {
			var envelopeType = typeof(ApiResponse<>).MakeGenericType(responseType);
			var envelope = Activator.CreateInstance(envelopeType, GetDefault(responseType), error ?? Error.None, DateTime.UtcNow, version, assetVersion);
			var tree = (Dictionary<string, object>)ObjSerializer.Serialize(envelope);
			tree["response"] = response;
			if (actions != null) tree["actions"] = actions;
			else tree.Remove("actions");
			if (currentGold >= 0) tree["currentGold"] = (long)currentGold;
			return MsgPack.MsgPack.Serialize(tree);
		}

		static object GetDefault(Type type) {
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		}

		// Signs, compresses and encrypts an envelope: the body text and the X-SIGNATURE value.
		public string Seal(byte[] envelope, string key, out string signature) {
			signature = Convert.ToBase64String(m_rsa.SignData(envelope, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
			return Cipher.EncryptRJ128ByteToString(key, Cipher.DEFAULT_IV_128, Zlib(envelope));
		}

		public static byte[] Zlib(byte[] bytes) {
			var output = new MemoryStream();
			using (var zlib = new ZLibStream(output, CompressionLevel.Optimal, true)) {
				zlib.Write(bytes, 0, bytes.Length);
			}
			return output.ToArray();
		}

		// A fresh secret: hex of random bytes (32 characters from 16 bytes: an AES-256 key as the client
		// uses it).
		public static string NewSecret(int bytes = 16) {
			return Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes)).ToLowerInvariant();
		}

		public static string Text(byte[] bytes) {
			return Encoding.UTF8.GetString(bytes);
		}
	}
}
