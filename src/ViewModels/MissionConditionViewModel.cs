using System.Linq;
using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
	/// <summary>
	/// ミッションの達成条件一つの ViewModel。条件を押すと、その条件を満たせる場所 (訪問先・ショップ・
	/// ヒント・対象のビル) へ案内する
	/// </summary>
	public class MissionConditionViewModel : ViewModel
	{
		readonly MissionModel m_mission;
		readonly TargetUserCondtion m_condition;
		readonly UserModel m_user;

		public MissionConditionViewModel(MissionListViewModel parent, MissionModel mission, TargetUserCondtion condition, UserModel user) : base(parent)
		{
			m_mission = mission;
			m_condition = condition;
			m_user = user;
		}

		public TargetUserCondtion condition { get { return m_condition; } }
		public string description { get { return m_condition.GetDescription(); } }
		public string progressDescription { get { return m_condition.GetProgressDescription(m_mission); } }
		public SpriteRepresentation icon { get { return m_condition.GetIcon(); } }

		public bool isCleared
		{
			get { return m_condition.IsValid(m_user, m_mission.GetProgress(m_condition)); }
		}

		/// <summary>
		/// A friend's mission asks to visit that friend's city.
		/// </summary>
		public bool isVisit
		{
			get { return m_mission is DummyMissionModel && m_condition is VisitFriendCondition; }
		}

		public int compatibleVersion
		{
			get {
				var dummy = m_mission as DummyMissionModel;
				return dummy != null ? dummy.missionCompatibleVersion : President.App.Env.compatibilityVersion;
			}
		}

		public IUserRelationshipModel GetVisitUser()
		{
			return ((DummyMissionModel)m_mission).GetVisitUser();
		}

		/// <summary>
		/// A building to place that the player does not have yet, sold in the shop.
		/// </summary>
		public bool isShop
		{
			get { return !isBuilding && GetRelatedStore() != null; }
		}

		public IStoreDef GetRelatedStore()
		{
			var buildingCondition = m_condition as BuildingCondition;
			if (buildingCondition == null || buildingCondition.building == null) return null;
			return StoreBuildingDef.Get(buildingCondition.building).FirstOrDefault();
		}

		/// <summary>
		/// The building of a shop condition is already bought and waits in storage.
		/// </summary>
		public bool isBought
		{
			get {
				var buildingCondition = m_condition as BuildingCondition;
				return isShop && m_user.storageBuildings.Any(s => s.def.building == buildingCondition.building);
			}
		}

		public bool isHint
		{
			get { return !isVisit && !isShop && !isBuilding && !string.IsNullOrEmpty(GetHintPanelName()); }
		}

		/// <summary>
		/// The hint panel's prefab name, with an optional page after '#'.
		/// </summary>
		public string GetHintPanelName()
		{
			return m_mission.def.hintFileName;
		}

		public bool isBuilding
		{
			get { return GetTargetBuilding() != null; }
		}

		public BuildingModel GetTargetBuilding()
		{
			var placement = m_condition as IPlacementCondition;
			return placement != null ? placement.GetTarget(m_user) : null;
		}

		void OnSelect()
		{
			((MissionListViewModel)parent).SelectCondition(this);
		}
	}
}
