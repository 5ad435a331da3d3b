/*
 * Polls the server for friend status once a user is logged in. Start waits one frame at a time for
 * Main's loginUserModel, then launches Polling. Each Polling cycle sends a PollingFriendStatus
 * request, waits for its callback or a timeout, and then sleeps for the interval the server
 * supplied. A successful response updates the session interval, raises OnFriendEvent, forwards
 * in-app notifications and queues a visitor event. StopPolling ends the loop by stopping all
 * coroutines on this behaviour.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;
using President;
using President.App;
using President.Models.Defs;
using President.Models;
using President.Models.Apis;

namespace President
{
	public class PollingController : SingletonBehaviour<PollingController>
	{
		public event Action<List<FriendEventModel>> OnFriendEvent;

		/// <summary>
		/// Counts consecutive critical UNKNOWN errors; any successful response resets it to zero.
		/// </summary>
		int m_errorCount;

		public void StopPolling ()
		{
			StopAllCoroutines ();
		}

		IEnumerator Start ()
		{
			while (SingletonBehaviour<Main>.Instance.loginUserModel == null)
			{
				yield return 0;
			}

			StartCoroutine (Polling ());
		}

		IEnumerator Polling ()
		{
			yield return 0;

			while (true)
			{
				// While Main is handling an error, no request is sent and the loop only waits one
				// frame per pass.
				if (SingletonBehaviour<Main>.Instance.GetState ().errorProcessing)
				{
					yield return 0;
				}
				else
				{
					var isPolling = true;
					var api = new PollingFriendStatus ();

					api.Request ((e, model) =>
					{
						if (e.hasError)
						{
							if (e.hasCriticalError)
							{
								// Transient unknown errors are tolerated: the first two in a row
								// are ignored and the third is reported. Example: the count goes 1
								// and 2 (ignored), then 3 (sent to ActionSender). Other critical
								// error types are reported at once.
								if (e.type == ErrorType.UNKNOWN && ++m_errorCount < 3)
								{
									// 一時サーバーエラー
									// do nothing
								}
								else
								{
									SingletonBehaviour<ActionSender>.Instance.ReceiveError (e);
								}
							}

							// これ以降、isPolling は使わない。コルーチンが停止することを防ぐため
							isPolling = false;
							return;
						}

						m_errorCount = 0;

						Session.current.social.interval = model.interval;

						OnFriendEvent.SafeInvoke (model.events);

						foreach (var notification in model.inAppNotifications)
						{
							SingletonBehaviour<InAppNotificationController>.Instance.Notify (notification);
						}

						if (model.hasVisitor)
						{
							Main.Instance.eventQueue.Handle (new VisitorEvent ());
						}

						// これ以降、isPollingは使わない。コルーチンが停止することを防ぐため
						isPolling = false;
					});

					// Waits until the callback clears isPolling or wwwTimeout elapses, so a
					// callback that never arrives cannot stall the loop.
					yield return UnityUtils.WaitUntilOrTimeout
					(
						this
						, () => !isPolling
						, (float)ConstantsDef.Instance.wwwTimeout.TotalSeconds
					);

					// After an error the previous interval is reused, because only a successful
					// response updates it.
					yield return new WaitForSeconds (Session.current.social.interval);
				}
			}
		}
	}
}
