/*
 * Forwards the animator's dig event to onEvent subscribers as AnimEvent.Dig.
 */
using System;
using UnityEngine;

public class VisitorAnimationEventReceiver : MonoBehaviour
{
	public enum AnimEvent
	{
		Dig,
	}

	#region Members
	/// <summary>
	/// アニメータから呼ばれる
	/// </summary>
	public Action<AnimEvent> onEvent;
	#endregion

	#region Callbacks
	/// <summary>
	/// Unity calls this by name from an animation event.
	/// </summary>
	private void OnDigEvent ()
	{
		if (onEvent != null) {
			onEvent (AnimEvent.Dig);
		}
	}
	#endregion
}
