using System.Collections.Generic;

namespace President.Models
{
	public static class SetBuildingAbilityExtensions
	{
		/// <summary>
		/// Wrecks every listed building that still exists, each with its own ability hash.
		/// </summary>
		public static void BrokenBuildings(this IEnumerable<SetBuildingAbility> list, UserModel user, Session session)
		{
			foreach (var entry in list) {
				var building = entry.buildingHash.GetValue(session.buildings);
				if (building == null) {
					continue;
				}
				using (session.buildings.Modify(building)) {
					building.Broken(entry.abilityHash);
				}
			}
			session.buildings.UpdateResources();
			session.SetDirty();
		}
	}
}
