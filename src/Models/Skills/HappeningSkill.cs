/*
 * Skill that starts randomly chosen happenings on buildings. CreateContext lazily yields up to
 * value pairs (default 3), each pairing a happening param def with the building picked for it, and
 * never reuses a building within one enumeration. HasEffect and Invoke each enumerate
 * CreateContext separately and every pass draws new random numbers, so the pairs sent to
 * TakeHappening may differ from the ones HasEffect found. HasEffect's Any also stops after the
 * first pair.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Defs;

namespace President.Models.Skills
{
	/// <summary>
	/// 特定のhappeningを起こす
	/// </summary>
	[SubClass(SkillType.TAKE_HAPPENING)]
	[StaticSerializable]
	public class HappeningSkill : BuildingActiveSkill
	{
		/// <summary>
		/// アクティブスキルパラメーター
		/// </summary>
		public class BuildingsSkillParam
		{
			/// <summary>
			/// 数
			/// </summary>
			[SerializableField("value", "数"), TemporaryOptional]
			protected XorInt m_value = (XorInt)3;
			public int value
			{
				get { return (int)m_value; }
			}
			
			/// <summary>
			/// 起こす対象のhappening
			/// </summary>
			[SerializableField("happenings", "起こす対象のhappening"), TemporaryOptional]
			protected List<Def<HappeningParamDef>.Ref> m_happenings = new List<Def<HappeningParamDef>.Ref> (){new Def<HappeningParamDef>.Ref (1)} ;
			public List<HappeningParamDef> happenings
			{ 
				get { return m_happenings.Values().ToList();} 
			}
		}
		
		/// <summary>
		/// アクティブスキルパラメーター
		/// </summary>
		[TemporaryOptional]
		[SerializableField("skillParam", "アクティブスキルパラメーター")]
		protected BuildingsSkillParam m_skillParam = new BuildingsSkillParam();
		public BuildingsSkillParam skillParam
		{
			get {return m_skillParam;}
		}

		IEnumerable<CTuple<HappeningParamDef, BuildingModel>> CreateContext()
		{
			var set = new HashSet<BuildingModel>();
			// ToList in the getter returns a new list, so the shuffle below does not reorder the
			// stored references.
			var happenings = skillParam.happenings;
			for(var i = 0; i < skillParam.value; ++i)
			{
				// Shuffling every round changes which happening is tried first; the first def for
				// which ChooseHappening returns a building wins.
				happenings.Shuffle();
				BuildingModel target = null;
				HappeningParamDef def = null;
				foreach(var happeningD in happenings)
				{
					def = happeningD;
					// Buildings already picked in this enumeration are passed in as set; Unity's
					// integer Random.Range excludes 200, so the roll is 0 to 199.
					target = HappeningDef.ChooseHappening(Session.current, happeningD.happeningDef, UnityEngine.Random.Range(0, 200), set, true);
					if(target != null) break;
				}
				// When no happening finds a building, the round yields nothing, so fewer than
				// value pairs can come out.
				if(target != null)
				{
					set.Add(target);
					yield return CTuple.Create(def, target); 
				}
			}
		}

		public override bool HasEffect(UserModel user, BuildingModel building)
		{
			return CreateContext().Any();
		}
		public override void Invoke(UserModel user, BuildingModel building)
		{
			if(HasEffect(user, building))
			{
				var data = CreateContext().Select(x => new TakeHappeningAction.Data(x.second, x.first)).ToList();
				user.TakeHappening(building, data, Session.current);
			}
			else
			{
				// As in the other skills, this requires at least one not-invokable message.
				var message = descDef.staff.notInvokableMessages[0];
				GameUI.Instance.ShowAlertDialog(message, () => {});
				building.PrepareActiveSkill();
			}
		}
		
		/// <summary>
		/// スキルを発動できるか
		/// </summary>
		/// <param name="invoker">スキル発動者</param>
		/// <param name="building">スキル対象建物</param>
		/// <returns>true : 発動できる、 false : 発動できない</returns>
		public override bool IsInvocable(UserModel invoker, BuildingModel building)
		{
			return true;
		}
	}
}
