using System.Collections;
using UnityEngine;

namespace President.Grid
{
	/// <summary>The visitor runs to a building in trouble, helps there for a while and comes to rest.</summary>
	public class VisitorHelpPanic : VisitorState
	{
		[SerializeField] private float m_helpTime = 3f;

		protected override void EnterImpl()
		{
			base.EnterImpl();
			StartCoroutine(Process());
		}

		private IEnumerator Process()
		{
			visitor.isMovable = false;
			yield return StartCoroutine(WalkTo(visitor.targetBuildingModel));
			Play("Help");
			yield return new WaitForSeconds(m_helpTime);
			Enter<VisitorIdle>();
		}
	}
}
