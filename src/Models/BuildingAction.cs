namespace President.Models
{
	/// <summary>
	/// Action on one building of the session, found again with GetValue(user.buildings).
	/// </summary>
	public abstract class BuildingAction : SingleTargetAction<BuildingModel>
	{
		public BuildingAction() {}
		public BuildingAction(BuildingModel building)
			: base(building)
		{}

		/// <summary>
		/// Actions on buildings that teammates share in a team match return true to leave the
		/// building version alone there.
		/// </summary>
		protected virtual bool DontManipulateVersionInTeam()
		{
			return false;
		}

		protected override bool DontManipulateVersion()
		{
			return DontManipulateVersionInTeam() && Session.current.isTeamMulti;
		}
	}
}
