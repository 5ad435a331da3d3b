namespace President.Grid
{
	/// <summary>The outline of an area along one side of a cell, drawn over the lit cells.</summary>
	public class AreaEdgeEffect : GridEffect
	{
		protected override GridLayer layer
		{
			get { return GridLayer.GROUND_EFFECT_2; }
		}
	}
}
