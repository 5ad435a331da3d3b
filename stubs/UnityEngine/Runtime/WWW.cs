// Stand-in for Unity's WWW: a real HTTP request run in the background with HttpClient; a coroutine that
// yields it waits until isDone. file:// URLs are read from disk.
// Setting the environment variable UNITY_STANDIN_HOST (e.g. 127.0.0.1:8080) points the game's hosts at this
// machine: every http(s) request's scheme, host and port are replaced by http:// and that value.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine {
	public class WWW : IDisposable {
		// Cookies are not kept between requests; the game sends its session in headers.
		static readonly HttpClient s_client = new HttpClient(new SocketsHttpHandler { UseCookies = false });
		static readonly byte[] s_empty = new byte[0];

		readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
		volatile bool m_isDone;
		byte[] m_bytes = s_empty;
		long m_length = -1;
		long m_downloaded;

		public string url { get; private set; }
		public bool isDone { get { return m_isDone; } }
		public string error { get; private set; }
		// Header names are upper-cased as Unity does; "STATUS" holds the status line.
		public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public byte[] bytes { get { return m_isDone ? m_bytes : s_empty; } }
		public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
		public int bytesDownloaded { get { return (int)Interlocked.Read(ref m_downloaded); } }

		public float progress {
			get {
				if (m_isDone) return 1f;
				var length = Interlocked.Read(ref m_length);
				return length > 0 ? Math.Min(1f, (float)bytesDownloaded / length) : 0f;
			}
		}

		// A new texture of the image's size each time; data that is no PNG or JPEG gives Unity's 8x8 placeholder.
		public Texture2D texture {
			get {
				int width, height;
				if (!ImageSize(bytes, out width, out height)) width = height = 8;
				return new Texture2D(width, height);
			}
		}

		public Texture2D textureNonReadable { get { return texture; } }

		public WWW(string url) : this(url, null, null) {
		}

		public WWW(string url, byte[] postData) : this(url, postData, null) {
		}

		// With postData the request is a POST (form-urlencoded unless the headers say otherwise), else a GET.
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) {
			this.url = url;
			var uri = new Uri(url);
			if (uri.IsFile) {
				Task.Run(() => ReadFile(uri.LocalPath));
				return;
			}
			var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, Redirect(uri));
			if (postData != null) {
				request.Content = new ByteArrayContent(postData);
				request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			}
			if (headers != null) {
				foreach (var pair in headers) {
					if (request.Headers.TryAddWithoutValidation(pair.Key, pair.Value) || request.Content == null) continue;
					request.Content.Headers.Remove(pair.Key);
					request.Content.Headers.TryAddWithoutValidation(pair.Key, pair.Value);
				}
			}
			Task.Run(() => Send(request));
		}

		static Uri Redirect(Uri uri) {
			var host = Environment.GetEnvironmentVariable("UNITY_STANDIN_HOST");
			if (string.IsNullOrEmpty(host)) return uri;
			return new Uri("http://" + host + uri.PathAndQuery);
		}

		async Task Send(HttpRequestMessage request) {
			try {
				using (var response = await s_client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, m_cancel.Token)) {
					var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					headers["STATUS"] = string.Format("HTTP/{0} {1} {2}", response.Version, (int)response.StatusCode, response.ReasonPhrase);
					foreach (var pair in response.Headers) headers[pair.Key.ToUpperInvariant()] = string.Join(", ", pair.Value);
					foreach (var pair in response.Content.Headers) headers[pair.Key.ToUpperInvariant()] = string.Join(", ", pair.Value);
					responseHeaders = headers;
					Interlocked.Exchange(ref m_length, response.Content.Headers.ContentLength ?? -1);
					using (var stream = await response.Content.ReadAsStreamAsync(m_cancel.Token)) {
						m_bytes = await ReadAll(stream);
					}
					if ((int)response.StatusCode >= 400) {
						error = string.Format("{0} {1}", (int)response.StatusCode, response.ReasonPhrase);
					}
				}
			} catch (Exception e) {
				error = ErrorMessage(e);
			}
			m_isDone = true;
		}

		async Task ReadFile(string path) {
			try {
				using (var stream = File.OpenRead(path)) {
					Interlocked.Exchange(ref m_length, stream.Length);
					m_bytes = await ReadAll(stream);
				}
			} catch (Exception) {
				error = "Couldn't open file " + path;
			}
			m_isDone = true;
		}

		// Reads the body in chunks so bytesDownloaded and progress move while it arrives.
		async Task<byte[]> ReadAll(Stream stream) {
			var buffer = new byte[81920];
			var result = new MemoryStream();
			int read;
			while ((read = await stream.ReadAsync(buffer, 0, buffer.Length, m_cancel.Token)) > 0) {
				result.Write(buffer, 0, read);
				Interlocked.Add(ref m_downloaded, read);
			}
			return result.ToArray();
		}

		// Messages in the style of Unity's for failures that have no HTTP status.
		static string ErrorMessage(Exception e) {
			if (e is OperationCanceledException) return e.InnerException is TimeoutException ? "Request timeout" : "Request aborted";
			var socket = e.InnerException as SocketException;
			if (socket != null && socket.SocketErrorCode == SocketError.HostNotFound) return "Cannot resolve destination host";
			if (socket != null) return "Cannot connect to destination host";
			return e.Message;
		}

		// Reads the width and height from a PNG or JPEG header.
		static bool ImageSize(byte[] data, out int width, out int height) {
			width = height = 0;
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G') {
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
				return true;
			}
			if (data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8) return false;
			// JPEG: walk the segments to a start-of-frame marker (C0-CF except C4, C8 and CC).
			int i = 2;
			while (i + 9 < data.Length && data[i] == 0xFF) {
				int marker = data[i + 1];
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC) {
					height = (data[i + 5] << 8) | data[i + 6];
					width = (data[i + 7] << 8) | data[i + 8];
					return true;
				}
				i += 2 + ((data[i + 2] << 8) | data[i + 3]);
			}
			return false;
		}

		// Stops a request still running; it then ends with an error.
		public void Dispose() {
			m_cancel.Cancel();
		}
	}
}
