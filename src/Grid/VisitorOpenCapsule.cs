using System.Collections;
using UnityEngine;
using President.Models;

namespace President.Grid
{
	/// <summary>
	/// The visitor's capsule is opened: it plays the opening, the reward flies to the present box
	/// of the player it was for, and the visitor is free again.
	/// </summary>
	public class VisitorOpenCapsule : VisitorState
	{
		[SerializeField] private float m_time = 1.5f;

		public void StartOpen(int userId, int visitorId, Reward reward)
		{
			StopAllCoroutines();
			StartCoroutine(Process(userId, reward));
		}

		private IEnumerator Process(int userId, Reward reward)
		{
			visitor.isMovable = false;
			Play("OpenCapsule");
			yield return new WaitForSeconds(m_time);
			visitor.ClearCapsule();
			if (reward != null && Session.current != null && Session.current.user != null && Session.current.user.id == userId)
			{
				ExpStarController.Instance.AddRewardToPresent(visitor.transform, reward);
			}
			Enter<VisitorIdle>();
		}
	}
}
