namespace President.Grid
{
	/// <summary>A whole cell lit on the ground.</summary>
	public class GroundEffect : GridEffect
	{
	}
}
