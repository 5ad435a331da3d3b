using System;
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// The missions of the session's user. Accepted missions count their conditions: a condition
	/// checked with CheckCondition moves on when it accepts the event, and the user sends the new
	/// progress. The counts of what the user did in the session (buildings completed, promoted,
	/// moved, obstacles removed, plots started) feed the conditions that read them.
	/// </summary>
	public class Missions : CollectionManager<MissionModel>
	{
		readonly bool m_inactive;
		readonly List<BuildingDef> m_completed = new List<BuildingDef>();
		readonly List<BuildingDef> m_promoted = new List<BuildingDef>();
		readonly List<BuildingDef> m_moved = new List<BuildingDef>();
		readonly List<BuildingDef> m_removedObstacles = new List<BuildingDef>();
		readonly List<BuildingDef> m_startedPlots = new List<BuildingDef>();
		readonly Dictionary<Type, int> m_checkedConditions = new Dictionary<Type, int>();

		public Missions()
		{
		}

		/// <summary>
		/// With inactive true the missions count nothing (a city that is not the user's own).
		/// </summary>
		public Missions(bool inactive)
		{
			m_inactive = inactive;
		}

		public UserModel user { get; private set; }

		/// <summary>
		/// Every mission by the id of its def.
		/// </summary>
		public Dictionary<int, MissionModel> missionsAll
		{
			get
			{
				var result = new Dictionary<int, MissionModel>();
				foreach (var mission in this.Where(x => x.def != null))
				{
					result[mission.def.id] = mission;
				}
				return result;
			}
		}

		public void Initialize(UserModel owner)
		{
			user = owner;
			foreach (var mission in this)
			{
				mission.parent = this;
			}
		}

		public override void Add(MissionModel item)
		{
			item.parent = this;
			base.Add(item);
		}

		public MissionModel GetUserMission(MissionDef def)
		{
			return this.FirstOrDefault(x => x.def == def);
		}

		/// <summary>
		/// The mission is accepted: its counted conditions start from zero.
		/// </summary>
		public void Accept(MissionModel mission)
		{
			mission.started = true;
			foreach (var condition in mission.def.completeConditions.Where(x => x.incrementable))
			{
				mission.GetProgress(condition).Start();
			}
		}

		public void Finish(MissionModel mission)
		{
			mission.finished = true;
		}

		/// <summary>
		/// The user gets the rewards of the mission.
		/// </summary>
		public void GetReward(MissionModel mission)
		{
			if (user != null)
			{
				user.GetRewards(mission.def.rewards);
			}
		}

		/// <summary>
		/// The user hands over the item the mission asks for.
		/// </summary>
		public void DeliveryComplete(MissionModel mission, int itemId)
		{
			var item = mission.def.items.FirstOrDefault(x => x.item != null && x.item.id == itemId);
			if (item != null && user != null)
			{
				user.Pay(item.price);
			}
		}

		/// <summary>
		/// The mission's progress becomes the given one.
		/// </summary>
		public void UpdateCondition(MissionModel mission, List<MissionConditionProgressModel> progresses)
		{
			if (progresses != null)
			{
				mission.progresses = progresses.ToList();
			}
		}

		/// <summary>
		/// Moves on the counted conditions of type T of the accepted missions by count when they
		/// accept the event param; every mission that moved on sends its progress.
		/// </summary>
		public void CheckCondition<T>(object param = null, int count = 1) where T : Condition
		{
			if (m_inactive) return;
			int checkedCount;
			m_checkedConditions.TryGetValue(typeof(T), out checkedCount);
			m_checkedConditions[typeof(T)] = checkedCount + count;

			foreach (var mission in this.Where(x => x.started && !x.finished && x.def != null).ToList())
			{
				bool progressed = false;
				foreach (var condition in mission.def.completeConditions.OfType<T>())
				{
					if (!condition.CanProgress(param)) continue;
					var progress = mission.GetProgress(condition);
					if (!progress.hasValidStartValue) continue;
					progress.value += count;
					condition.Progress(param, progress);
					progressed = true;
				}
				if (progressed && user != null && user.session != null)
				{
					user.UpdateMission(mission);
				}
			}
		}

		/// <summary>
		/// Finishes the accepted missions whose conditions are met, except the ones a mob brings,
		/// which finish when the user taps the mob.
		/// </summary>
		public void TryFinish()
		{
			if (m_inactive || user == null || user.session == null) return;
			foreach (var mission in this.Where(x => x.isReadyForFinish && !x.def.IsMobMission).ToList())
			{
				user.FinishMission(mission);
			}
		}

		/// <summary>
		/// Asks the server for the missions the user has now and takes in the new ones.
		/// </summary>
		public void CallNewMission()
		{
			Singleton<HttpManager>.I.MissionList((error, missions) =>
			{
				if (error != null || missions == null) return;
				foreach (var mission in missions)
				{
					var own = mission.def != null ? GetUserMission(mission.def) : null;
					if (own == null)
					{
						Add(mission);
					}
				}
			});
		}

		public IEnumerable<MissionModel> GetNewMobMissions()
		{
			return this.Where(x => !x.started && !x.finished && x.def != null && x.def.IsMobMission);
		}

		public IEnumerable<MissionModel> GetClearedMobMission()
		{
			return this.Where(x => x.def != null && x.def.IsMobMission && x.isReadyForFinish);
		}

		/// <summary>
		/// The missions still shown: not finished.
		/// </summary>
		public int GetVisibleMissionCount()
		{
			return this.Count(x => !x.finished);
		}

		/// <summary>
		/// The new missions not accepted yet.
		/// </summary>
		public int GetNewMissionCheckedCount()
		{
			return this.Count(x => !x.started && !x.finished);
		}

		#region Counts of the session

		public void CompleteBuilding(BuildingDef def)
		{
			m_completed.Add(def);
		}

		public void PromoteBuilding(BuildingDef def)
		{
			m_promoted.Add(def);
		}

		public void MoveBuilding(BuildingDef def)
		{
			m_moved.Add(def);
		}

		public void RemoveObstacle(BuildingDef def)
		{
			m_removedObstacles.Add(def);
		}

		public void StartPlot(BuildingDef def)
		{
			m_startedPlots.Add(def);
		}

		public int GetPromoteBuildingCount(BuildingDef def)
		{
			return m_promoted.Count(x => x == def);
		}

		/// <summary>
		/// Obstacles of the def removed; with no def, every obstacle.
		/// </summary>
		public int GetRemoveObstacleCount(BuildingDef def)
		{
			return def == null ? m_removedObstacles.Count : m_removedObstacles.Count(x => x == def);
		}

		public int GetStartPlotCount(BuildingDef def)
		{
			return m_startedPlots.Count(x => x == def);
		}

		public int GetMoveCount(BuildingMatcher matcher)
		{
			return matcher == null ? m_moved.Count : m_moved.Count(x => matcher.Match(x));
		}

		/// <summary>
		/// Buildings completed whose store category is in the group.
		/// </summary>
		public int GetCompleteBuildingStoreCategoryCount(StoreCategoryGroupDef group)
		{
			return m_completed.Count(x => StoreBuildingDef.Get(x).Any(s => s.category != null && s.category.group == group));
		}

		/// <summary>
		/// Obstacles the user tapped.
		/// </summary>
		public int GetSelectedObstacleCount()
		{
			int count;
			m_checkedConditions.TryGetValue(typeof(TapObstacleCondition), out count);
			return count;
		}

		#endregion
	}
}
