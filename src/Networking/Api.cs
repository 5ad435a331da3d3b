using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace President.Networking
{
	/// <summary>
	/// Base of every request. The class' [EntryPoint] gives the path, its [SerializableField] and
	/// [PostParam] fields the posted parameters; ApiRequester sends it and parses the response.
	/// </summary>
	public abstract class Api
	{
		/// <summary>
		/// Identifies the request; a request that repeats an earlier one (a login or user creation
		/// started again after a failure) carries the earlier one's token, so the server can tell
		/// it is the same request.
		/// </summary>
		[SerializableField("requestToken"), Optional]
		private string m_requestToken = HashGenerator.defaultGenerator.Generate();

		private bool m_waitSignal;

		/// <summary>
		/// When true, the server time of the response is forced on the clock.
		/// </summary>
		public virtual bool forceAdjustTime
		{
			get { return false; }
		}

		/// <summary>
		/// While set, the response is held back before it is parsed.
		/// </summary>
		public bool waitSignal
		{
			get { return m_waitSignal; }
		}

		public void SetWaitSignal(bool waitSignal)
		{
			m_waitSignal = waitSignal;
		}

		/// <summary>
		/// Takes the request token of previous (when there is one) and returns this.
		/// </summary>
		public Api InheritTokenFrom(Api previous)
		{
			if (previous != null)
			{
				m_requestToken = previous.m_requestToken;
			}
			return this;
		}

		/// <summary>
		/// https://{region}.{apiHost}{path}: the region the server's region table gives this API,
		/// else the entry point's own, else the current city's, else the device's.
		/// </summary>
		public string GetURL()
		{
			var entry = GetEntryPoint();
			if (entry == null)
			{
				throw new InvalidOperationException(GetType() + " has no EntryPoint");
			}
			return "https://" + GetRegion(entry) + "." + SingletonBehaviour<Credentials>.Instance.apiHost + entry.prefixedPartialUrl;
		}

		/// <summary>
		/// The request's own parameters by posted name, base classes first.
		/// </summary>
		public IDictionary<string, object> GetPostParams()
		{
			var result = new Dictionary<string, object>();
			var chain = new List<Type>();
			for (var t = GetType(); t != null && t != typeof(Api); t = t.BaseType)
			{
				chain.Insert(0, t);
			}
			foreach (var t in chain)
			{
				foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var attr = (SerializableFieldAttribute)Attribute.GetCustomAttribute(field, typeof(SerializableFieldAttribute));
					if (attr != null)
					{
						result[attr.name] = field.GetValue(this);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// A request without parameters is sent as a GET.
		/// </summary>
		public bool HasPostParams()
		{
			return GetPostParams().Count > 0;
		}

		public YieldInstruction Request<T>(Action<Error, T> callback)
		{
			return SingletonBehaviour<ApiRequester>.Instance.Request<T>(this, callback);
		}

		public YieldInstruction Request<T>(Action<Error, T, WWW> callback)
		{
			return SingletonBehaviour<ApiRequester>.Instance.Request<T>(this, callback);
		}

		public YieldInstruction RequestWithRetry<T>(Action<Error, T> callback, int maxRetryCount = DEFAULT_RETRY, int retryInterval = DEFAULT_INTERVAL, int retryTimeout = DEFAULT_TIMEOUT)
		{
			return RequestWithRetry<T>((Error e, T t, WWW w) => callback(e, t), maxRetryCount, retryInterval, retryTimeout);
		}

		/// <summary>
		/// Sends the request again, up to maxRetryCount more times, retryInterval seconds apart,
		/// while it fails without reaching the server; no new try starts retryTimeout seconds
		/// after the first (0: no limit). The callback gets the last result only.
		/// </summary>
		public YieldInstruction RequestWithRetry<T>(Action<Error, T, WWW> callback, int maxRetryCount = DEFAULT_RETRY, int retryInterval = DEFAULT_INTERVAL, int retryTimeout = DEFAULT_TIMEOUT)
		{
			var requester = SingletonBehaviour<ApiRequester>.Instance;
			return requester.StartCoroutine(_RequestWithRetry<T>(requester, callback, maxRetryCount, retryInterval, retryTimeout));
		}

		protected const int DEFAULT_RETRY = 3;
		protected const int DEFAULT_INTERVAL = 1;
		protected const int DEFAULT_TIMEOUT = 0;

		IEnumerator _RequestWithRetry<T>(ApiRequester requester, Action<Error, T, WWW> callback, int retry, int delay, int timeout)
		{
			float startAt = Time.realtimeSinceStartup;
			for (int attempt = 0; ; ++attempt)
			{
				Error error = null;
				T result = default(T);
				WWW www = null;
				yield return requester.Request<T>(this, (e, t, w) => {
					error = e;
					result = t;
					www = w;
				});

				// A response that reached the client (www set) is final, error or not.
				bool unreached = error != null && error.hasError && www == null;
				bool timedOut = timeout > 0 && Time.realtimeSinceStartup - startAt + delay > timeout;
				if (!unreached || attempt >= retry || timedOut)
				{
					callback(error ?? Error.Unknown, result, www);
					yield break;
				}
				if (delay > 0)
				{
					yield return new WaitForSeconds(delay);
				}
			}
		}

		EntryPointAttribute GetEntryPoint()
		{
			return (EntryPointAttribute)Attribute.GetCustomAttribute(GetType(), typeof(EntryPointAttribute), true);
		}

		static string GetRegion(EntryPointAttribute entry)
		{
			var regions = SingletonBehaviour<ApiRegionManager>.Instance;
			if (regions != null)
			{
				var region = regions.GetApiRegion(entry.regeionApiKey);
				if (!string.IsNullOrEmpty(region))
				{
					return region;
				}
			}
			if (!string.IsNullOrEmpty(entry.defaultRegion))
			{
				return entry.defaultRegion;
			}
			var requester = SingletonBehaviour<ApiRequester>.Instance;
			if (requester != null && !string.IsNullOrEmpty(requester.cityRegion))
			{
				return requester.cityRegion;
			}
			return regions != null ? regions.assetRegion : ApiRegionManager.DEFAULT_REGION;
		}
	}

	/// <summary>
	/// A request whose response is a T.
	/// </summary>
	public abstract class Api<T> : Api
	{
		public YieldInstruction Request(Action<Error, T> callback)
		{
			return Request<T>(callback);
		}

		public YieldInstruction Request(Action<Error, T, WWW> callback)
		{
			return Request<T>(callback);
		}

		public YieldInstruction RequestWithRetry(Action<Error, T> callback, int maxRetryCount = DEFAULT_RETRY, int retryInterval = DEFAULT_INTERVAL, int retryTimeout = DEFAULT_TIMEOUT)
		{
			return RequestWithRetry<T>(callback, maxRetryCount, retryInterval, retryTimeout);
		}

		public YieldInstruction RequestWithRetry(Action<Error, T, WWW> callback, int maxRetryCount = DEFAULT_RETRY, int retryInterval = DEFAULT_INTERVAL, int retryTimeout = DEFAULT_TIMEOUT)
		{
			return RequestWithRetry<T>(callback, maxRetryCount, retryInterval, retryTimeout);
		}
	}
}
