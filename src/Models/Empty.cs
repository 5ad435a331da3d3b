namespace President.Models {
	/// <summary>
	/// The response of a request that answers with nothing but success.
	/// </summary>
	public class Empty {
		public Empty()
		{
		}
	}
}
