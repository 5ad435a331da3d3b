/*
 * Tracks app pauses. When the app pauses while the authorized time provider is valid, it records
 * the authorized time and locks UI visibility. On resume after such a pause, it stops running
 * coroutines and starts Adjust. Reboot restarts immediately.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using President.Networking;


// 放置検出
namespace President.App
{
	public partial class RebootManager : MonoBehaviour
	{
		bool m_waitingForResume;
		DateTime m_lastTime;
		List<LockerController> m_locks = new List<LockerController>();

		void OnApplicationPause(bool paused)
		{
			Debug.Log("pause: " + paused);
			if(TimeProvider.authorizedProvider.isValid && paused)
			{
				// lostFocus
				m_waitingForResume = true;
				m_lastTime = TimeProvider.authorizedProvider.GetTime();

				// Unlocking all before locking keeps the list at one visibility lock across
				// repeated pauses.
				m_locks.UnlockAll();
				m_locks.Lock(GameUI.Instance.visibilityLocker);
			}else if(!paused && m_waitingForResume)
			{
				// resumed
				m_waitingForResume = false;

				StopAllCoroutines();
				StartCoroutine(Adjust());
			}
		}

		void Reboot()
		{
			Main.RebootImmediate ();
		}
	}

}
