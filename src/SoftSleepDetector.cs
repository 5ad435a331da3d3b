/*
 * While in PlayingState, times how long the touch count stays unchanged and calls Main.SoftSleep
 * when that exceeds softSleepThreshold.
 */
using UnityEngine;
using President.App;
using President.Models.Defs;

namespace President{
public class SoftSleepDetector : SingletonBehaviour<SoftSleepDetector> {
	float m_sleepTime;
	int m_lastCount;
	bool m_sleep;
	
	void Purge(){
		m_sleepTime = 0f;
	}
	
	void Update(){
		if(!(Main.Instance.GetCurrentState() is App.MainStates.PlayingState))
			return;
		if(m_sleep)
			return;

		var consts = ConstantsDef.Instance;
		if(consts == null)	
			return;
		var count = InputManager.touches.Length;
		// Any change in count, even lifting one finger, restarts the idle timer.
		if(count != m_lastCount){
			m_lastCount = count;
			Purge();
		}else{
			m_sleepTime += Time.deltaTime;
			if(m_sleepTime > consts.softSleepThreshold.TotalSeconds){
				Main.Instance.SoftSleep();
				// Nothing here clears m_sleep, so soft sleep fires at most once per instance.
				m_sleep = true;
			}
		}
	}
}
}
