namespace President.Models
{
	/// <summary>
	/// Presents of a user, by hash.
	/// </summary>
	public class Presents : CollectionManager<PresentModel>
	{
	}
}
