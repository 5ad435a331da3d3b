/*
 * Exposes OnTweenComplete so that a tween's completion callback can trigger the commander's
 * Invoke.
 */
namespace President.Binders {
	using UnityEngine;
	using President.Tweening;
	
	/// <summary>
	/// Tweenの再生が終了したらイベントを発行する
	/// </summary>
	public class TweenerCompleteCommander : Commander
	{
		public void OnTweenComplete()
		{
			Invoke();
		}
	}
}
