namespace President.Grid
{
	/// <summary>The visitor stands still and may be sent somewhere by the player.</summary>
	public class VisitorIdle : VisitorState
	{
		protected override void EnterImpl()
		{
			base.EnterImpl();
			visitor.isMovable = true;
			Play("Idle");
		}
	}
}
