using UnityEngine;

namespace President
{
	/// <summary>
	/// Receives the events of an animation (a movie made in an animation tool) and passes each on
	/// as a message to SendTarget.
	/// </summary>
	public class AnimationEventListener : MonoBehaviour
	{
		public GameObject SendTarget;

		/// <summary>Called by an animation event; the event's text names the message to send.</summary>
		public void OnAnimationEvent(string message)
		{
			if (SendTarget == null || string.IsNullOrEmpty(message)) return;
			SendTarget.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		}
	}
}
