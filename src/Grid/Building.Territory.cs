using President.Models;

namespace President.Grid
{
	public partial class Building
	{
		/// <summary>
		/// How much the user's territory multiplies the building's income. The game has no
		/// territory bonus, so the income stays as it is.
		/// </summary>
		public float calcIncomeMagnificationByTerritory(UserModel user)
		{
			return 1f;
		}
	}
}
