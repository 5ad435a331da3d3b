// Part of the stand-in of the game's server (see GameServer.cs).
// The realtime channel the client's MultiPlayManager connects to: a WebSocket at /realtime carrying the
// game's Msg objects, one msgpack message per binary frame. The client sends a ConnectionMsg with the
// channel token an earlier request gave it; the server answers with the same message and from then on
// pushes messages to that player (matchmaking's MatchingCompleteMsg, the actions of the player's room).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using President;
using President.Networking;

namespace ServerStandIn {
	sealed class Realtime : IDisposable {
		public const string PATH = "/realtime";

		readonly GameServer m_server;
		readonly CancellationTokenSource m_stop = new CancellationTokenSource();
		// channel token -> user id, from the requests that hand out a setting
		readonly ConcurrentDictionary<string, int> m_tokens = new ConcurrentDictionary<string, int>();
		// user id -> the open channel
		readonly ConcurrentDictionary<int, Channel> m_channels = new ConcurrentDictionary<int, Channel>();

		sealed class Channel {
			public WebSocket socket;
			public readonly SemaphoreSlim sending = new SemaphoreSlim(1, 1);
		}

		public Realtime(GameServer server) {
			m_server = server;
		}

		public void Dispose() {
			m_stop.Cancel();
		}

		// MsgSettingModel (and its Multi/Social forms): the channel's url on this server and a new token for
		// the player.
		public object Setting(PlayerRecord player) {
			var token = Protocol.NewSecret();
			m_tokens[token] = player.userId;
			var url = "ws://" + m_server.host + PATH;
			return PlainTree.Dic("urls", new System.Collections.Generic.List<object> { url }, "token", token);
		}

		public async Task Accept(HttpContext http) {
			if (!http.WebSockets.IsWebSocketRequest) {
				http.Response.StatusCode = 400;
				return;
			}
			using (var socket = await http.WebSockets.AcceptWebSocketAsync()) {
				int userId = -1;
				var channel = new Channel { socket = socket };
				try {
					while (socket.State == WebSocketState.Open && !m_stop.IsCancellationRequested) {
						var bytes = await Receive(socket);
						if (bytes == null) break;
						Msg msg;
						try {
							msg = Serializer.Deserialize<Msg>(bytes);
						} catch (Exception e) {
							m_server.Log("realtime: unreadable message: {0}", e.Message);
							continue;
						}
						var connection = msg as ConnectionMsg;
						if (connection != null) {
							int id;
							if (connection.token == null || !m_tokens.TryGetValue(connection.token, out id)) {
								await socket.CloseAsync(WebSocketCloseStatus.PolicyViolation, "unknown token", CancellationToken.None);
								break;
							}
							userId = id;
							m_channels[userId] = channel;
							await Send(channel, new ConnectionMsg(connection.token));
							m_server.Log("realtime: user {0} connected", userId);
						} else {
							m_server.Log("realtime: {0} from user {1}", msg.GetType().Name, userId);
						}
					}
				} catch (WebSocketException) {
					// The client went away.
				} catch (OperationCanceledException) {
				} finally {
					if (userId >= 0) m_channels.TryRemove(new System.Collections.Generic.KeyValuePair<int, Channel>(userId, channel));
				}
			}
		}

		// Sends msg to the player when a channel is open; false when none is.
		public async Task<bool> Push(int userId, Msg msg) {
			Channel channel;
			if (!m_channels.TryGetValue(userId, out channel) || channel.socket.State != WebSocketState.Open) return false;
			try {
				await Send(channel, msg);
				return true;
			} catch (WebSocketException) {
				return false;
			}
		}

		// Sends a message written as a plain tree (as the game's serializer writes a Msg, "c" its type).
		public async Task<bool> PushTree(int userId, object tree) {
			Channel channel;
			if (!m_channels.TryGetValue(userId, out channel) || channel.socket.State != WebSocketState.Open) return false;
			try {
				await Send(channel, MsgPack.MsgPack.Serialize(tree));
				return true;
			} catch (WebSocketException) {
				return false;
			}
		}

		async Task Send(Channel channel, Msg msg) {
			await Send(channel, Serializer.Serialize(msg));
		}

		async Task Send(Channel channel, byte[] bytes) {
			await channel.sending.WaitAsync();
			try {
				await channel.socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Binary, true, m_stop.Token);
			} finally {
				channel.sending.Release();
			}
		}

		async Task<byte[]> Receive(WebSocket socket) {
			var buffer = new byte[8192];
			var message = new MemoryStream();
			while (true) {
				var result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), m_stop.Token);
				if (result.MessageType == WebSocketMessageType.Close) {
					if (socket.State == WebSocketState.CloseReceived) await socket.CloseAsync(WebSocketCloseStatus.NormalClosure, "bye", CancellationToken.None);
					return null;
				}
				message.Write(buffer, 0, result.Count);
				if (result.EndOfMessage) return message.ToArray();
			}
		}
	}
}
