using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	/// <summary>
	/// Drops a bomb on a building of another player: the buildings within expandSize cells of it
	/// are hit.
	/// </summary>
	[SubClass(EventPanelType.BUILDING_BOMB)]
	public class BuildingBombEventPanel : BuildingTargetEventPanel
	{
		[SerializableField("expandSize"), Optional]
		protected XorInt m_expandSize = 1;

		public override EventPanelType type { get { return EventPanelType.BUILDING_BOMB; } }

		public int expandSize
		{
			get { return m_expandSize; }
		}

		protected override PresidentAction CreateAction(UserModel user, BuildingModel target)
		{
			return new EventPanelBombAction(this, target);
		}

		/// <summary>
		/// The buildings the bomb on the target hits.
		/// </summary>
		public override IEnumerable<BuildingModel> GetHitBuildings(BuildingModel target)
		{
			var area = target.GetArea().GetExpandedArea(expandSize);
			return Session.current.buildings.Where(x => x.GetArea().IsCollided(area) && !x.IsHead() && !(x is BlankBuildingModel)).ToList();
		}
	}
}
