using System.Collections;
using UnityEngine;

namespace President.Grid
{
	/// <summary>The visitor falls over (another player tapped it) and gets up again.</summary>
	public class VisitorFallDown : VisitorState
	{
		[SerializeField] private float m_time = 2f;

		protected override void EnterImpl()
		{
			base.EnterImpl();
			StartCoroutine(Process());
		}

		private IEnumerator Process()
		{
			visitor.isMovable = false;
			Play("FallDown");
			yield return new WaitForSeconds(m_time);
			Enter<VisitorIdle>();
		}
	}
}
