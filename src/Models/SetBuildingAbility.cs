namespace President.Models
{
	/// <summary>
	/// A building and the hash of the ability an action puts on it, fixed when the action is made
	/// so that every client gives the ability the same hash.
	/// </summary>
	public class SetBuildingAbility
	{
		[SerializableField("buildingHash")]
		public CollectionManager<BuildingModel>.Ref buildingHash;

		[SerializableField("abilityHash")]
		public string abilityHash;

		public SetBuildingAbility()
		{
		}

		public SetBuildingAbility(CollectionManager<BuildingModel>.Ref buildingHash, string abilityHash)
		{
			this.buildingHash = buildingHash;
			this.abilityHash = abilityHash;
		}
	}
}
