using System.Collections.Generic;
using System.Linq;
using President.Grid;
using President.Models.Skills;

namespace President.Models
{
	/// <summary>
	/// PvP skill that draws a random event: coins for the user, an opponent's building taken over
	/// or blown up, or nothing.
	/// </summary>
	[PresidentAction(ActionType.BuildingSkill_takePvpRandomEvent)]
	[MultiPlayAction(false)]
	public class TakePvPEventSkillAction : BuildingAction
	{
		[SerializableField("eventType", "発生したイベント")]
		protected PvPSkillEvent m_eventType;

		[SerializableField("coin"), Optional]
		protected int m_coin;

		[SerializableField("targetHash", "対象の建物"), Optional]
		protected CollectionManager<BuildingModel>.Ref m_target;

		[SerializableField("abilityHash"), Optional]
		protected string m_abilityHash;

		public TakePvPEventSkillAction() : base() {}
		/// <summary>
		/// The event and its target are drawn here, so every replay shows the same outcome. An
		/// event that finds no opponent's building to act on turns into LOSING.
		/// </summary>
		public TakePvPEventSkillAction(UserModel user, BuildingModel building)
			: base(building)
		{
			var skill = building.def.activeSkill as TakeRandomPvpEventSkill;
			m_eventType = Draw(skill.skillParam.rates);

			if(m_eventType == PvPSkillEvent.COIN)
			{
				m_coin = skill.skillParam.value;
			}
			else if(m_eventType == PvPSkillEvent.CHANGE_OWNER || m_eventType == PvPSkillEvent.BOMB)
			{
				var target = Session.current.buildings
					.Where(x => x.user != null && !x.user.IsSameUserOrTeam(user))
					.Where(x => x.available && !x.isRoad)
					.Choose();
				if(target == null)
				{
					m_eventType = PvPSkillEvent.LOSING;
				}
				else
				{
					m_target = new CollectionManager<BuildingModel>.Ref(target);
					m_abilityHash = HashGenerator.defaultGenerator.Generate();
				}
			}
		}

		public PvPSkillEvent eventType
		{
			get { return m_eventType; }
		}

		/// <summary>
		/// The rates weigh the events against each other: 1, 1 and 2 give the last event half the
		/// time. Without rates the skill loses.
		/// </summary>
		static PvPSkillEvent Draw(List<TakeRandomPvpEventSkill.PvpEventParam> rates)
		{
			if(rates == null || !rates.Any()) return PvPSkillEvent.LOSING;

			var value = UnityEngine.Random.Range(0f, rates.Sum(x => x.rate));
			foreach(var rate in rates)
			{
				if(value < rate.rate) return rate.eventType;
				value -= rate.rate;
			}
			return rates.Last().eventType;
		}

		public override bool PrepareImpl(UserModel user)
		{
			if(m_eventType == PvPSkillEvent.COIN && IsManageable(user))
				user.coin += m_coin;
			return true;
		}

		public override bool ExecuteImpl(UserModel user)
		{
			var buildings = currentSession.buildings;
			var targets = new List<BuildingModel>();
			var target = m_target != null ? m_target.GetValue(buildings) : null;
			if(target != null)
			{
				if(m_eventType == PvPSkillEvent.CHANGE_OWNER)
				{
					buildings.ChangeOwner(target, user);
					targets.Add(target);
				}
				else if(m_eventType == PvPSkillEvent.BOMB)
				{
					using(buildings.Modify(target, true))
					{
						target.Breakdown(time, m_abilityHash);
					}
					targets.Add(target);
				}
			}

			var building = GetValue(user.buildings);
			building.SetActiveSkillCoolTimeStart(time);
			user.Emit(UserModel.EventType.SKILL_INVOKE, new SkillInvokeContext(building, targets));
			currentSession.SetDirty();
			return true;
		}
	}

	internal static class TakePvPEventSkillActionExtensions
	{
		public static TakePvPEventSkillAction PvPEvent(this IHasUserExecutor user, BuildingModel building)
		{
			return user.Execute(new TakePvPEventSkillAction(user.GetProxyUser(), building));
		}
	}
}
