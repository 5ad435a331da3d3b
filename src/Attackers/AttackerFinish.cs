using System.Collections;
using UnityEngine;

namespace President.Attackers
{
	/// <summary>
	/// The attacker leaves: after the delay it plays its exit and the object is destroyed.
	/// </summary>
	public class AttackerFinish : AttackerState
	{
		private float m_delay;

		/// <summary>Seconds to wait before leaving, so a last hit can still be seen.</summary>
		public void SetDelay(float delay)
		{
			m_delay = Mathf.Max(0f, delay);
		}

		protected override void EnterImpl()
		{
			StopAllCoroutines();
			StartCoroutine(Finish());
		}

		private IEnumerator Finish()
		{
			if (m_delay > 0f)
			{
				yield return new WaitForSeconds(m_delay);
			}
			attacker.Animate("Finish");
			attacker.Destroy();
		}
	}
}
