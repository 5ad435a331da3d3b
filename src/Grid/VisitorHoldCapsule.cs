namespace President.Grid
{
	/// <summary>The visitor carries a present capsule until someone opens it.</summary>
	public class VisitorHoldCapsule : VisitorState
	{
		protected override void EnterImpl()
		{
			base.EnterImpl();
			visitor.isMovable = true;
			Play("HoldCapsule");
		}
	}
}
