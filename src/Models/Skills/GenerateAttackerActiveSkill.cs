/*
 * Defines the active skill that starts unit generation from a building in multiplayer sessions.
 * HasEffect checks that the first opposing team has buildings that the building's first product
 * can attack. Invoke then either starts generation through the user or, when nothing can be hit,
 * shows the staff's first refusal message and calls PrepareActiveSkill on the building. The
 * parameter block holds the generation interval and count.
 */
using UnityEngine;
using System;
using System.Linq;

namespace President.Models.Skills
{
	[StaticSerializable]
	[SubClass(SkillType.GENERATE_ATTACKER)]
	public class GenerateAttackerActiveSkill : President.Models.Defs.BuildingActiveSkill, IStaticSerializable 
	{
		public class BuildingsSkillParam
		{
			/// <summary>
			/// When the serialized data omits them, the interval defaults to five seconds and the
			/// count to five.
			/// </summary>
			[Optional]
			[SerializableField("time", "生成間隔")]
			protected TimeSpan m_time = TimeSpan.FromSeconds (5f);

			[Optional]
			[SerializableField("count", "生成するアタッカー数")]
			protected int m_count = 5;

			public BuildingsSkillParam()
			{
			}

			public TimeSpan time
			{
				get { return m_time; }
			}

			public int count
			{
				get { return m_count; }
			}

		}
		[SerializableField("skillParam", "アクティブスキルパラメーター")]
		protected BuildingsSkillParam m_skillParam;

		public BuildingsSkillParam skillParam
		{
			get { return m_skillParam; }
		}

		public GenerateAttackerActiveSkill()
		{
		}

		private static DicKey __m_skillParam = new DicKey("skillParam");

		private static DicKey __m_DescDef = new DicKey("skillId");

		private static DicKey __m_coolTime = new DicKey("coolTime");

		void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
		{
			IDeserializationRoot __root = null;
			// All three keys are entered with Push and have no optional branch. A null skillId
			// node leaves the definition reference null.
			__root = dic.Push(__m_skillParam);
			m_skillParam = (BuildingsSkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(BuildingsSkillParam), __root);
			dic.Pop();
			__root = dic.Push(__m_DescDef);
			m_DescDef = !(__root).isNull ? new Def<President.Models.Defs.ActiveSkillDef>.Ref(new XorInt(__root.intValue, ctx)) : null;
			dic.Pop();
			__root = dic.Push(__m_coolTime);
			m_coolTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), __root);
			dic.Pop();
		}

		public override string GetDescription ()
		{
			return string.Format (this.descDef.description);
		}

		public override SkillTargetType skillTargetType
		{
			get
			{
				return SkillTargetType.NONE;
			}
		}
		
		public override bool HasEffect (UserModel user, BuildingModel building)
		{
			// Only the first opposing team and the building's first product are considered, so any
			// other teams or products play no part in the check.
			var buildings = Session.current.buildings;
			var team = Session.current.GetOppositeTeams (user).FirstOrDefault();
			var attackerDef = building.GetProductAttacker().first;
			var hasAttackableBuildings =
				buildings.attackables[team].HasAttackableBuildings(new President.Models.Defs.AttackerDef[] {
					attackerDef
				});
			return hasAttackableBuildings;
		}

		public override void Invoke (UserModel user, BuildingModel building)
		{
			// Invoke calls HasEffect again itself, so the check holds even if the caller skipped
			// it.
			if (this.HasEffect (user, building)) {
				user.StartGenerateAttacker(building);
			} else {
				var message = this.descDef.staff.notInvokableMessages [0];
				GameUI.Instance.ShowAlertDialog (message, () => {});
				building.PrepareActiveSkill();
			}
		}

		public override bool IsInvocable (UserModel invoker, BuildingModel building)
		{
			// Both gates depend only on whether the session is multiplayer, not on the invoker or
			// the building.
			return Session.current.isMulti;
		}

		public override bool IsActive ()
		{
			return Session.current.isMulti;
		}
		
	}

}
