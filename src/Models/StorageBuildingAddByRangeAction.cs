using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	/// <summary>
	/// Takes every chosen building inside a rectangle of the field into storage at once.
	/// </summary>
	[PresidentAction(ActionType.StorageBuilding_addByRange)]
	[MultiPlayAction(false)]
	public class StorageBuildingAddByRangeAction : PresidentAction
	{
		[SerializableField("buildings", "在庫に入れる建物")]
		protected List<Buildings.Ref> m_buildings = new List<Buildings.Ref>();

		[SerializableField("fromX")] protected int m_fromX;
		[SerializableField("fromY")] protected int m_fromY;
		[SerializableField("toX")] protected int m_toX;
		[SerializableField("toY")] protected int m_toY;

		public StorageBuildingAddByRangeAction()
		{
		}

		/// <summary>
		/// The rectangle is kept as its min/max corners, like the land actions do.
		/// </summary>
		public StorageBuildingAddByRangeAction(IEnumerable<BuildingModel> buildings, RectArea range)
		{
			m_buildings = buildings.Reference().ToList();
			int[] temp = range.ToMinMax();
			m_fromX = temp[0];
			m_fromY = temp[1];
			m_toX = temp[2];
			m_toY = temp[3];
		}

		public RectArea range { get { return RectArea.FromMinMax(m_fromX, m_fromY, m_toX, m_toY); } }

		public override bool PrepareImpl(UserModel user)
		{
			Lock(m_buildings.Values(user.buildings));
			return true;
		}

		/// <summary>
		/// Buildings that are gone by the time of the replay are skipped.
		/// </summary>
		public override bool ExecuteImpl(UserModel user)
		{
			var buildings = m_buildings.Values(user.buildings).Where(x => x != null).ToList();
			foreach(var building in buildings)
			{
				StorageBuildingAddAction.MoveToStorage(user, building);
			}
			ManipulateDeck(() => {
				foreach(var tracker in currentSession.trackers) {
					foreach(var building in buildings) {
						tracker.MoveToStorage(building);
					}
				}
			});
			currentSession.SetDirty();
			return true;
		}
	}

	internal static class StorageBuildingAddByRangeActionExtensions
	{
		public static StorageBuildingAddByRangeAction RectStore(this IHasUserExecutor user, IEnumerable<BuildingModel> buildings, RectArea range)
		{
			return user.Execute(new StorageBuildingAddByRangeAction(buildings, range));
		}
	}
}
