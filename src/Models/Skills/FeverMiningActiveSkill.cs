/*
 * Active skill that depends on the user owning one building of the definition named in its
 * parameters. HasEffect and Invoke both take the first such building and require it to exist and
 * be available. Invoke passes the invoking building and that building to the user's FeverMining,
 * and otherwise shows the first not-invokable message and calls PrepareActiveSkill. The skill is
 * invocable and active only outside multiplay sessions.
 */
using System.Linq;
using UnityEngine;
using President.Models.Defs;using President.Models.Skills;

namespace President.Models.Skills
{
	[StaticSerializable]
    [SubClass(SkillType.FEVER_MINING)]
	public class FeverMiningActiveSkill : BuildingActiveSkill
	{
		public class BuildingsSkillParam
		{
			/// <summary>
			/// Plain TimeSpan rather than a scalable one; it is not read within this class.
			/// </summary>
			[SerializableField("time", "効果時間")]
			protected System.TimeSpan m_time;
			public System.TimeSpan time { get { return m_time; } }

            [SerializableField("buildingId")]
            protected Def<BuildingDef>.Ref m_buildingId;
			public BuildingDef buildingDef { get { return m_buildingId.Value; }}
		}

		[SerializableField("skillParam", "アクティブスキルパラメーター")]
		protected BuildingsSkillParam m_skillParam;
        public BuildingsSkillParam skillParam { get { return m_skillParam; } }

		public override string GetDescription()
		{
			return string.Format(this.descDef.description);
		}

		public override bool HasEffect(UserModel user, BuildingModel building)
		{
			// Only the first match from Gets is checked. If several buildings share the definition
			// and the first is unavailable, the skill reports no effect even when a later one is
			// available.
			var model = user.buildings.Gets(this.skillParam.buildingDef).FirstOrDefault();
            return model != null && model.available;
		}

		public override void Invoke(UserModel user, BuildingModel building)
		{
			BuildingModel model = null;
            model = user.buildings.Gets(this.skillParam.buildingDef).FirstOrDefault();
			if (model != null && model.available)
			{
                user.FeverMining(building, model);
			}
			else
			{
				var messages = this.descDef.staff.notInvokableMessages[0];
                GameUI.Instance.ShowAlertDialog(messages, () => { });
                building.PrepareActiveSkill();
			}
		}

        public override bool IsInvocable(UserModel invoker, BuildingModel building)
        {
            return !Session.current.isMulti;
        }

        public override bool IsActive()
        {
            return !Session.current.isMulti;
        }
	}
}
