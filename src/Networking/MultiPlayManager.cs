using System;
using System.Collections;
using System.Collections.Concurrent;
using System.IO;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using President.Models;
using President.Models.Apis;

namespace President.Networking
{
	/// <summary>
	/// The realtime channel (a WebSocket to one of the urls the server's setting gives) used for
	/// matchmaking, multiplayer and a city's social room. Messages are msgpack Msg objects, one per
	/// binary frame; those received are raised through OnReceiveMsg on the main thread. When the
	/// setting gives no url there is no channel: Use answers at once and isReady stays false.
	/// </summary>
	public class MultiPlayManager : SingletonBehaviour<MultiPlayManager>, IMultiPlayManager
	{
		public enum Usage
		{
			MATCHMAKE,
			MULTI,
			SOCIAL,
		}

		static readonly Logger logger = new Logger("networking.multi");

		/// <summary>
		/// Seconds allowed to open a connection and have the token accepted.
		/// </summary>
		const float CONNECT_TIMEOUT = 30f;

		/// <summary>
		/// Connections tried, host after host, before the channel is given up.
		/// </summary>
		const int MAX_CONNECT_TRIES = 3;

		public event Action<Msg> OnReceiveMsg = delegate { };
		public event Action<Error> OnError = delegate { };

		Connection m_connection;
		bool m_ready;
		bool m_reconnecting;
		Usage m_usage;
		// Grows with every Use and Release, so work started for an earlier use stops.
		int m_context;

		public bool isReady
		{
			get { return m_ready && m_connection != null && m_connection.isOpen; }
		}

		public MsgSettingModel setting { get; private set; }

		/// <summary>
		/// The multiplayer area Use(MULTI) joins.
		/// </summary>
		public int multiAreaId { get; set; }

		/// <summary>
		/// The city (user and area) whose social room Use(SOCIAL) joins.
		/// </summary>
		public int socialUserId { get; set; }
		public int socialAreaId { get; set; }

		/// <summary>
		/// Gets the setting for usage from the server and connects; onConnected gets Error.None
		/// once the channel is ready (or when the setting gives no url), else the error.
		/// </summary>
		public void Use(Usage usage, Action<Error> onConnected)
		{
			Release();
			m_usage = usage;
			StartCoroutine(_Use(usage, onConnected, m_context));
		}

		public void Release()
		{
			Release(false);
		}

		/// <summary>
		/// Closes the channel; canceled tells the server the player gave up (matchmaking).
		/// </summary>
		public void Release(bool canceled)
		{
			++m_context;
			m_ready = false;
			m_reconnecting = false;
			setting = null;
			if (m_connection != null)
			{
				m_connection.Close(canceled ? "canceled" : "released");
				m_connection = null;
			}
		}

		public void Send(Msg msg)
		{
			if (!isReady)
			{
				logger.Warning("not connected, dropped {0}", msg);
				return;
			}
			m_connection.Send(msg);
		}

		IEnumerator _Use(Usage usage, Action<Error> onConnected, int context)
		{
			Error error = null;
			MsgSettingModel model = null;
			yield return RequestSetting(usage, (e, m) => {
				error = e;
				model = m;
			});
			if (context != m_context)
			{
				yield break;
			}
			if (error.hasError)
			{
				onConnected.SafeInvoke(error);
				yield break;
			}
			setting = model;
			if (model == null || model.hosts == null || model.hosts.Count == 0)
			{
				onConnected.SafeInvoke(Error.None);
				yield break;
			}

			yield return StartCoroutine(Connect(context, e => error = e));
			if (context != m_context)
			{
				yield break;
			}
			if (error.hasError)
			{
				Release();
				onConnected.SafeInvoke(error);
				yield break;
			}

			if (usage == Usage.MULTI)
			{
				yield return new JoinMulti(multiAreaId).RequestWithRetry((e, none) => error = e);
				if (context != m_context)
				{
					yield break;
				}
				if (error.hasError)
				{
					Release();
					onConnected.SafeInvoke(error);
					yield break;
				}
			}

			m_ready = true;
			onConnected.SafeInvoke(Error.None);
		}

		YieldInstruction RequestSetting(Usage usage, Action<Error, MsgSettingModel> callback)
		{
			switch (usage)
			{
			case Usage.MULTI:
				return new PrepareMulti(multiAreaId).RequestWithRetry((e, m) => callback(e, m));
			case Usage.SOCIAL:
				return new PrepareSocial(socialUserId, socialAreaId).RequestWithRetry((e, m) => callback(e, m));
			default:
				return new PrepareMatchmake().RequestWithRetry((e, m) => callback(e, m));
			}
		}

		/// <summary>
		/// Opens a connection to the setting's hosts in turn until one accepts the token.
		/// </summary>
		IEnumerator Connect(int context, Action<Error> callback)
		{
			for (int retry = 0; retry < MAX_CONNECT_TRIES; ++retry)
			{
				var host = setting.GetHost(retry);
				var connection = new Connection();
				var startAt = Time.realtimeSinceStartup;
				var open = connection.Open(new Uri(host));
				while (!open.IsCompleted && Time.realtimeSinceStartup - startAt < CONNECT_TIMEOUT)
				{
					yield return null;
				}
				if (context != m_context)
				{
					connection.Close("released");
					yield break;
				}
				if (open.Status == TaskStatus.RanToCompletion && connection.isOpen)
				{
					connection.Send(new ConnectionMsg(setting.token));
					while (!connection.accepted && !connection.closed && Time.realtimeSinceStartup - startAt < CONNECT_TIMEOUT)
					{
						yield return null;
					}
					if (context != m_context)
					{
						connection.Close("released");
						yield break;
					}
					if (connection.accepted)
					{
						m_connection = connection;
						callback(Error.None);
						yield break;
					}
				}
				logger.Warning("failed to connect to {0}: {1}", host, open.Exception != null ? open.Exception.GetBaseException().Message : connection.closeReason);
				connection.Close("failed");
			}
			callback(CreateError());
		}

		void Update()
		{
			if (m_connection == null)
			{
				return;
			}
			Msg msg;
			while (m_connection != null && m_connection.received.TryDequeue(out msg))
			{
				try
				{
					OnReceiveMsg(msg);
				}
				catch (Exception e)
				{
					e.DetectUnsupportedException();
					logger.Error("{0}: {1}", msg, e);
				}
			}
			if (m_connection != null && m_connection.closed && m_ready && !m_reconnecting)
			{
				StartCoroutine(Reconnect(m_context));
			}
		}

		/// <summary>
		/// The channel closed while in use: it is opened again, and the error is raised when that
		/// fails.
		/// </summary>
		IEnumerator Reconnect(int context)
		{
			m_reconnecting = true;
			logger.Warning("connection lost: {0}", m_connection.closeReason);
			m_connection = null;
			Error error = null;
			yield return StartCoroutine(Connect(context, e => error = e));
			if (context != m_context)
			{
				yield break;
			}
			m_reconnecting = false;
			if (error.hasError)
			{
				Release();
				OnError(error);
			}
		}

		void OnDestroy()
		{
			Release();
		}

		static Error CreateError()
		{
			return new Error(ErrorType.UNKNOWN, GameString.GetString(Message.Common_msg.NETWORK_ERROR_CONNECTION));
		}

		/// <summary>
		/// One WebSocket: frames are read on a worker and queued as messages.
		/// </summary>
		class Connection
		{
			readonly ClientWebSocket m_socket = new ClientWebSocket();
			readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
			readonly object m_sendLock = new object();
			Task m_sending = Task.CompletedTask;

			public readonly ConcurrentQueue<Msg> received = new ConcurrentQueue<Msg>();

			volatile bool m_accepted;
			volatile bool m_closed;
			volatile string m_closeReason;

			/// <summary>
			/// The server answered the ConnectionMsg.
			/// </summary>
			public bool accepted { get { return m_accepted; } }
			public bool closed { get { return m_closed; } }
			public string closeReason { get { return m_closeReason; } }

			public bool isOpen
			{
				get { return !m_closed && m_socket.State == WebSocketState.Open; }
			}

			public async Task Open(Uri uri)
			{
				await m_socket.ConnectAsync(uri, m_cancel.Token);
				var _ = Task.Run(Receive);
			}

			async Task Receive()
			{
				var buffer = new byte[8192];
				var message = new MemoryStream();
				try
				{
					while (m_socket.State == WebSocketState.Open)
					{
						var result = await m_socket.ReceiveAsync(new ArraySegment<byte>(buffer), m_cancel.Token);
						if (result.MessageType == WebSocketMessageType.Close)
						{
							m_closeReason = result.CloseStatusDescription ?? result.CloseStatus.ToString();
							break;
						}
						message.Write(buffer, 0, result.Count);
						if (!result.EndOfMessage)
						{
							continue;
						}
						var bytes = message.ToArray();
						message.SetLength(0);
						Msg msg = null;
						try
						{
							msg = Serializer.Deserialize<Msg>(bytes);
						}
						catch (Exception e)
						{
							e.DetectUnsupportedException();
							logger.Error("unreadable message: {0}", e);
						}
						// A type this client does not know reads as nothing.
						msg = msg ?? new NoneMsg();
						if (msg is ConnectionMsg)
						{
							m_accepted = true;
						}
						received.Enqueue(msg);
					}
				}
				catch (Exception e)
				{
					m_closeReason = e.GetBaseException().Message;
				}
				finally
				{
					m_closed = true;
				}
			}

			public void Send(Msg msg)
			{
				var bytes = Serializer.Serialize(msg);
				lock (m_sendLock)
				{
					// One send at a time, in order.
					m_sending = m_sending.ContinueWith(t => m_socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Binary, true, m_cancel.Token)).Unwrap();
				}
			}

			public void Close(string reason)
			{
				m_closed = true;
				var socket = m_socket;
				var cancel = m_cancel;
				Task.Run(async () => {
					try
					{
						if (socket.State == WebSocketState.Open)
						{
							await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, reason, CancellationToken.None);
						}
					}
					catch (Exception)
					{
						// The connection is going away either way.
					}
					finally
					{
						cancel.Cancel();
						socket.Dispose();
					}
				});
			}
		}
	}
}
