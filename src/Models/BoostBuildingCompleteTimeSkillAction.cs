/*
 * Shortens the time left on buildings under construction or being promoted inside the skill
 * building's effect area. PrepareImpl computes an earlier start time for each target and stores it
 * with a building reference. ExecuteImpl resolves each reference, passes the stored time to
 * BoostBuildingTime or BoostPromotionTime, restarts the source building's cooldown and emits
 * SKILL_INVOKE with the affected buildings. Moving a start earlier makes the same duration end
 * sooner. The base action subtracts a fixed TimeSpan; the percent subclass subtracts a share of
 * the remaining time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Models.Skills;
using President.Grid;

namespace President.Models
{
	/// <summary>
	/// 範囲内の建設中の建物の完成時間を短くする
	/// </summary>
	[MultiPlayAction(true)]
	[PresidentAction(ActionType.BuildingSkill_BoostBuildingCompleteTime)]
	public class BoostBuildingCompleteTimeAction : SingleTargetAction<BuildingModel>
	{
		/// <summary>
		/// 建物の建設状態とコイン回収情報を切り替えるときに使用
		/// </summary>
		public class SetBuildingData
		{
			/// <summary>
			/// Resolved in ExecuteImpl against the executing user's buildings; a null result skips
			/// the entry.
			/// </summary>
			[SerializableField("buildingHash")]
			protected CollectionManager<BuildingModel>.Ref m_buildingHash;

			[SerializableField("setTime", "時短後の時間")]
			protected DateTime m_setTime;

			public SetBuildingData()
			{
			}

			public SetBuildingData(CollectionManager<BuildingModel>.Ref bHash, DateTime sTime)
			{
				m_buildingHash = bHash;
				m_setTime = sTime;
			}

			public CollectionManager<BuildingModel>.Ref buildingRef { get { return m_buildingHash; } }
			public DateTime setTime { get { return m_setTime; } }
		}

		[SerializableField("completeBuildings", "建設中の対象建物。buildingStartedAtを短縮する")]
		protected List<SetBuildingData> m_completeBuildingHashes = new List<SetBuildingData>();

		[SerializableField("promotionBuildings", "Promotion中の対象建物。promotionのstartedAtを短縮する")]
		protected List<SetBuildingData> m_promotionBuildingHashes = new List<SetBuildingData>();

		public BoostBuildingCompleteTimeAction()
			: base()
		{
		}

		public BoostBuildingCompleteTimeAction(BuildingModel building)
			: base(building)
		{
		}

		public override bool PrepareImpl(UserModel user)
		{
			BuildingModel model = GetValue(user.buildings);

			// The as-cast yields null when the building's active skill is another type, and skill
			// is then dereferenced below, so this action needs a BoostBuildingCompleteTimeSKill.
			var skill = model.def.activeSkill as BoostBuildingCompleteTimeSKill;

			// 範囲内の建設中の建物

			var completeBuildings = user.buildings.incompleteBuildings.GetAll()
				.Where(x => model.GetEffectArea().IsCollided(x.GetArea()));

			// Finished or already completable buildings are left out; only work still in progress
			// is shortened.
			var availableBuildings = completeBuildings.Where(x => !x.completed && !x.isCompletable);
			if(availableBuildings.Any()) {
				// Example: with skillParam.time of 30 minutes, a build started at time t is stored
				// with start t minus 30 minutes and finishes 30 minutes sooner.
				m_completeBuildingHashes = availableBuildings.Select(x =>
					new SetBuildingData(
						new CollectionManager<BuildingModel>.Ref(x),
						x.buildStartedAt.Subtract(skill.skillParam.time)
					)
				).ToList();
			}

			// 範囲内のプロモーション中の建物

			var promotionBuildings = user.buildings
				.Where(x => x.isPromoting)
				.Where(x => !x.isPromotionCompletable)
				.Where(x => model.GetEffectArea().IsCollided(x.GetArea()));

			// Several promoting buildings can share one basePromotionModel; the HashSet collapses
			// them, so each promotion is shortened once and the entry refers to the base model.
			if(promotionBuildings.Any()) {
				var hashSet = new HashSet<BuildingModel>();
				foreach (var pb in promotionBuildings)
				{
					hashSet.Add(pb.basePromotionModel);
				}
				m_promotionBuildingHashes = hashSet.Select(
					x => {
						var p = new SetBuildingData(
							new CollectionManager<BuildingModel>.Ref(x),
							x.promotion.startedAt.Subtract(skill.skillParam.time)
					);
						return p;
					}
				).ToList();
			}

			return true;
		}

		public override bool ExecuteImpl(UserModel user)
		{
			BuildingModel building = GetValue(user.buildings);
			// The source building's cooldown restarts even when no target was found.
			building.SetActiveSkillCoolTimeStart(TimeProvider.time);

			// フライ演出対象
			List<BuildingModel> buildings = new List<BuildingModel>();

			// Every resolved building is both boosted and added to the list the SKILL_INVOKE event
			// receives.
			foreach(var data in m_completeBuildingHashes) {
				var model = data.buildingRef.GetValue(user.buildings);
				if(model != null) {
					buildings.Add(model);
					user.buildings.BoostBuildingTime(model, data.setTime);
				}
			}

			foreach(var data in m_promotionBuildingHashes) {
				var model = data.buildingRef.GetValue(user.buildings);
				if(model != null) {
					buildings.Add(model);
					user.buildings.BoostPromotionTime(model, data.setTime);
				}
			}

			// Both callbacks are null: the times are already applied before the event is emitted.
			user.Emit(UserModel.EventType.SKILL_INVOKE,
				new SkillInvokeContext(
					building,
					buildings,
					null,
					null
				)
			);

			user.SetDirty();

			return true;
		}
	}

	//
	// 割合で時短するやつ
	//
	[MultiPlayAction(true)]
	[PresidentAction(ActionType.BuildingSkill_boostBuildingCompleteTimeByRate)]
	public class BoostBuildingCompleteTimePercentAction : BoostBuildingCompleteTimeAction
	{
		public BoostBuildingCompleteTimePercentAction()
			: base()
		{

		}

		public BoostBuildingCompleteTimePercentAction(BuildingModel building)
			: base(building)
		{

		}

		public override bool PrepareImpl(UserModel user)
		{
			BuildingModel model = GetValue(user.buildings);

			// A direct cast, so a building whose active skill is of another type throws
			// InvalidCastException instead of going on with null.
			var skill = (BoostBuildingCompleteTimeSKillPercent)model.def.activeSkill;

			// 範囲内の建設中の建物

			var completeBuildings = user.buildings.incompleteBuildings.GetAll()
				.Where(x => model.GetEffectArea().IsCollided(x.GetArea()));

			// Materialized so the emptiness check and the mapping below use the same fixed set.
			var availableBuildings = completeBuildings.Where(x => !x.completed && !x.isCompletable).ToList();
			if(availableBuildings.Any()) {
				m_completeBuildingHashes = availableBuildings.Select(x =>
					new SetBuildingData(
						new CollectionManager<BuildingModel>.Ref(x),
						GetBuildingStartAt(x, skill.skillParam.rate)
					)
				).ToList();
			}

			// 範囲内のプロモーション中の建物

			var promotionBuildings = user.buildings
				.Where(x => x.isPromoting)
				.Where(x => !x.isPromotionCompletable)
				.Where(x => model.GetEffectArea().IsCollided(x.GetArea())).ToList();

			if(promotionBuildings.Any()) {
				var hashSet = new HashSet<BuildingModel>();
				foreach (var pb in promotionBuildings)
				{
					hashSet.Add(pb.basePromotionModel);
				}
				m_promotionBuildingHashes = hashSet.Select(
					x => {
						var promotion = new SetBuildingData(
							new CollectionManager<BuildingModel>.Ref(x),
							GetBuildingPromotionStartAt(x, skill.skillParam.rate)
					);
						return promotion;
					}
				).ToList();
			}

			return true;
		}

		public DateTime GetBuildingStartAt(BuildingModel model, int rate)
		{
			// Subtracts rate/100 of the time still remaining, not of the total. Example: 60
			// minutes remaining at rate 30 gives 18 minutes, so the start moves back 18 minutes.
			var setTimeSpan = model.buildingTimeRemainings.Mul(rate).Div(100d);
			var buildStartedAt = model.buildStartedAt.Subtract(setTimeSpan);
			return buildStartedAt;
		}

		public DateTime GetBuildingPromotionStartAt(BuildingModel model, int rate)
		{
			// Same calculation for a promotion, using the remaining time the promotion reports for
			// the building's buildingParam.
			var setTimeSpan = model.promotion.GetRemainingTime(model.buildingParam).Mul(rate).Div(100d);
			var buildStartedAt = model.promotion.startedAt.Subtract(setTimeSpan);
			return buildStartedAt;
		}
	}

	static class BoostBuildingCompleteTimeActionExtensions
	{
		public static BoostBuildingCompleteTimeAction BoostCompleteBuildings(this IHasUserExecutor user, BuildingModel building)
		{
			return user.Execute(new BoostBuildingCompleteTimeAction(building));
		}

		public static BoostBuildingCompleteTimeAction BoostCompletePercentBuildings(this IHasUserExecutor user, BuildingModel building)
		{
			return user.Execute(new BoostBuildingCompleteTimePercentAction(building));
		}
	}
}
