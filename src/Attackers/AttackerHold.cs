using UnityEngine;

namespace President.Attackers
{
	/// <summary>The attacker hangs under the player's finger until it is released onto the grid.</summary>
	public class AttackerHold : AttackerState
	{
		[SerializeField] private float m_height = 40f;

		protected override void EnterImpl()
		{
			attacker.Animate("Hold");
			Follow();
		}

		private void Update()
		{
			Follow();
		}

		private void Follow()
		{
			PlaceAt(attacker.currentGridPos);
			transform.position += Vector3.up * m_height;
		}
	}
}
