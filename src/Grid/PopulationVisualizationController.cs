namespace President.Grid
{
	/// <summary>
	/// Shows the city's population. peopleOffset is the part of the people counter still on its
	/// way to the display; nothing is on its way, so it is 0.
	/// </summary>
	public class PopulationVisualizationController
	{
		public static readonly PopulationVisualizationController Instance = new PopulationVisualizationController();

		public int peopleOffset { get; private set; }
	}
}
