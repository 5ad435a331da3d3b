namespace President.Models
{
	/// <summary>
	/// The kinds of present the present box shows with the large image. No data names one, so a
	/// present's SubClass label (a PresentType) never equals Sierra.
	/// </summary>
	public static class ItemModelDef
	{
		public enum Type
		{
			Sierra,
		}
	}
}
