namespace President.Models
{
	/// <summary>
	/// The abilities of one building, found by hash.
	/// </summary>
	public class BuildingAbilities : CollectionManager<BuildingAbilityModel>
	{
		public BuildingAbilities()
		{
		}
	}
}
