namespace President.Grid
{
	/// <summary>A part of a building that asks to be left out of collision and hit checks for now.</summary>
	public interface ICollisionIgnorer
	{
		bool shouldIgnore { get; }
	}
}
