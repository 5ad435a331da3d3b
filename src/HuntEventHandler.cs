namespace President
{
	/// <summary>
	/// The one handler of the hunting events of the city, handed to the hunting view model.
	/// </summary>
	public class HuntEventHandler
	{
		public static readonly HuntEventHandler Instance = new HuntEventHandler();
	}
}
