namespace President.Grid
{
	/// <summary>A line along one side of a cell, marking the border of buildable land.</summary>
	public class LineEffect : GridEffect
	{
		protected override GridLayer layer
		{
			get { return GridLayer.GROUND_EFFECT_2; }
		}
	}
}
