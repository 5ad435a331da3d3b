using System.Collections;
using UnityEngine;

namespace President
{
	/// <summary>
	/// Retries of a request: at most retryMax retries. An attempt counts as timed out after
	/// retryInterval seconds (IsTimeOut, then ShouldRetry starts the next attempt); RetryAndWait
	/// waits retryInterval seconds before the next attempt.
	/// </summary>
	public class RetryController
	{
		private readonly int m_retryMax;
		private readonly float m_retryInterval;
		private int m_retryCount;
		private float m_attemptStartedAt = Time.realtimeSinceStartup;
		private bool m_timedOut;

		public RetryController(int retryMax, float retryInterval)
		{
			m_retryMax = retryMax;
			m_retryInterval = retryInterval;
		}

		/// <summary>
		/// True once every retry is used.
		/// </summary>
		public bool failed
		{
			get { return m_retryCount > m_retryMax; }
		}

		public bool IsTimeOut()
		{
			if (Time.realtimeSinceStartup - m_attemptStartedAt >= m_retryInterval)
			{
				m_timedOut = true;
			}
			return m_timedOut;
		}

		/// <summary>
		/// After a timed-out attempt: true, and a new attempt starts, while retries are left.
		/// </summary>
		public bool ShouldRetry()
		{
			if (!m_timedOut || m_retryCount >= m_retryMax) return false;

			m_retryCount++;
			m_timedOut = false;
			m_attemptStartedAt = Time.realtimeSinceStartup;
			return true;
		}

		/// <summary>
		/// Counts a failed attempt and waits before the next one (not after the last).
		/// </summary>
		public IEnumerator RetryAndWait()
		{
			m_retryCount++;
			if (failed) yield break;

			var until = Time.realtimeSinceStartup + m_retryInterval;
			while (Time.realtimeSinceStartup < until)
			{
				yield return null;
			}
			m_attemptStartedAt = Time.realtimeSinceStartup;
		}
	}
}
