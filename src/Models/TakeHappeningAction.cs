using System.Collections.Generic;
using System.Linq;
using President.Grid;
using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// Skill that sets off happenings on chosen buildings.
	/// </summary>
	[PresidentAction(ActionType.BuildingSkill_takeHappening)]
	[MultiPlayAction(false)]
	public class TakeHappeningAction : BuildingAction
	{
		/// <summary>
		/// One happening and the building it strikes. The seed is drawn when the skill is used, so
		/// a replay makes the same happening.
		/// </summary>
		public class Data
		{
			[SerializableField("buildingHash")]
			protected CollectionManager<BuildingModel>.Ref m_building;

			[SerializableField("happeningParamId", "ハプニングパラメータ")]
			protected Def<HappeningParamDef>.Ref m_happeningParam;

			[SerializableField("seed")]
			protected int m_seed;

			public Data()
			{
			}

			public Data(BuildingModel building, HappeningParamDef happening)
			{
				m_building = new CollectionManager<BuildingModel>.Ref(building);
				m_happeningParam = happening.Reference;
				m_seed = UnityEngine.Random.Range(0, 1000000);
			}

			public CollectionManager<BuildingModel>.Ref building { get { return m_building; } }
			public HappeningParamDef happeningParam { get { return m_happeningParam.Value; } }
			public int seed { get { return m_seed; } }
		}

		[SerializableField("happenings", "発生させるハプニング")]
		protected List<Data> m_data = new List<Data>();

		public TakeHappeningAction() : base() {}
		public TakeHappeningAction(BuildingModel building, List<Data> data)
			: base(building)
		{
			m_data = data;
		}

		/// <summary>
		/// A building that is gone or already has a happening is passed over, so a building holds
		/// at most one happening.
		/// </summary>
		public override bool ExecuteImpl(UserModel user)
		{
			var buildings = currentSession.buildings;
			var targets = new List<BuildingModel>();
			foreach(var data in m_data)
			{
				var target = data.building.GetValue(buildings);
				if(target == null || target.hasHappening) continue;

				using(buildings.Modify(target, true))
				{
					var happening = new BuildingHappeningModel(data.happeningParam, time, data.seed, target.hash, 0, new List<Reward>(), new HappeningModel.FriendReward());
					target.StartHappening(happening);
				}
				targets.Add(target);
			}

			var building = GetValue(user.buildings);
			building.SetActiveSkillCoolTimeStart(time);
			user.Emit(UserModel.EventType.SKILL_INVOKE, new SkillInvokeContext(building, targets));
			currentSession.SetDirty();
			return true;
		}
	}

	internal static class TakeHappeningActionExtensions
	{
		public static TakeHappeningAction TakeHappening(this IHasUserExecutor user, BuildingModel building, List<TakeHappeningAction.Data> data, Session session)
		{
			return user.Execute(new TakeHappeningAction(building, data));
		}
	}
}
