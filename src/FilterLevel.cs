namespace President
{
	/// <summary>
	/// Priority of a GUI event or of a filter set on a queue. A filter holds back every event
	/// whose level is not above its own.
	/// </summary>
	public enum FilterLevel
	{
		LEVEL_1 = 1,
		LEVEL_2 = 2,
	}
}
