namespace President.Grid
{
	/// <summary>The visitor digs at a gold mine; each dig of the animation shows an effect.</summary>
	public class VisitorHit : VisitorState
	{
		protected override void EnterImpl()
		{
			base.EnterImpl();
			visitor.isMovable = true;
			Play("Hit");
		}
	}
}
