using System.Collections;

namespace President.Grid
{
	/// <summary>
	/// The visitor walks to the building the player sent it to; at a mine it starts digging,
	/// elsewhere it waits there.
	/// </summary>
	public class VisitorWalk : VisitorState
	{
		protected override void EnterImpl()
		{
			base.EnterImpl();
			StartCoroutine(Process());
		}

		private IEnumerator Process()
		{
			var target = visitor.targetBuildingModel;
			yield return StartCoroutine(WalkTo(target));
			if (target != null && target.isMining)
			{
				Enter<VisitorHit>();
			}
			else
			{
				Enter<VisitorIdle>();
			}
		}
	}
}
