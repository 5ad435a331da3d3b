/*
 * Moves the grid camera to grid position (24, 24) over 0.3 with an ease-out-quad curve, then shows
 * the tutorial finger.
 */
namespace President.Tutorial.Defs
{
	using Grid;
	using UnityEngine;
	using Tweening;

	[SubClass(TutorialInstructionType.ANIMATE_FINGER)]
	[Describe("カメラ/ANIMATE_FINGER")]
	public class FocusOnFingerPoint : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
			GridCamera.Instance.MoveToGrid(new Vector2(24f, 24f), 0.3f, Methods.easeOutQuad);
			controller.isFingerShow(true);
		}
	}
}
