/*
 * Skill that has the user collect coins through GetCoinAreaBuildingsSkill when at least one of the
 * user's available buildings has a def listed in the serialized parameters. Otherwise it shows the
 * staff's first not-invokable message and calls PrepareActiveSkill on the building. IsInvocable
 * always returns true, so the real check happens inside Invoke. The nested parameter class also
 * holds a multiplier stored as XorFloat and an optional passive flag, but this class reads only
 * the def list and the duration.
 */
using System.Linq;
using System.Collections.Generic;
using President.Models;
using President.Models.Defs;
using System;

namespace President.Models.Skills
{
	/// <summary>
	/// すべての建物からコインゲット
	/// </summary>
	[SubClass(SkillType.GET_COIN_ALL_RANGE_COMMERCIAL)]
	[StaticSerializable]
	public class GetCoinAreaBuildingIdsSkill : BuildingActiveSkill
	{
		#region ActiveSkillParam

		/// <summary>
		/// アクティブスキルパラメーター
		/// </summary>
		public class BuildingsSkillParam
		{
			/// <summary>
			/// 建物IDs
			/// </summary>
			[SerializableField("buildingIds", "建物IDs")]
			protected List<Def<BuildingDef>.Ref> m_buildingIds;
			public List<BuildingDef> buildingIds
			{ 
				// Resolves every reference and builds a new list on each read; HasEffect reads it
				// inside its lambda, so this runs once per available building.
				get { return m_buildingIds.Select(x => x.Value).ToList();} 
			}
			
			/// <summary>
			/// 加速倍率
			/// </summary>
			[SerializableField("value", "加速倍率")]
			protected XorFloat m_value;
			public float value
			{
				get { return (float)m_value; }
			}

			/// <summary>
			/// 効果時間
			/// </summary>
			[SerializableField("time", "効果時間")]
			protected TimeSpan m_time;
			public TimeSpan time
			{
				get { return m_time; }
			}

			/// <summary>
			/// パッシブスキルの影響を受ける
			/// </summary>
			[SerializableField("effectPassive", "パッシブスキルの影響を受ける")]
			[Optional]
			protected bool m_effectPassive;
			public bool effectPassive
			{
				get { return m_effectPassive; }
			}
		}
		/// <summary>
		/// アクティブスキルパラメーター
		/// </summary>
		[SerializableField("skillParam", "アクティブスキルパラメーター")]
		protected BuildingsSkillParam m_skillParam;
		public BuildingsSkillParam skillParam
		{
			get {return m_skillParam;}
		}
		#endregion

		/// <summary>
		/// 説明
		/// </summary>
		public override string GetDescription ()
		{	
			// The duration enters the description as whole seconds; the int cast truncates, so
			// 90.7 seconds shows as 90.
			return string.Format(descDef.description, (int)skillParam.time.TotalSeconds);
		}
		
		public override bool HasEffect(UserModel user, BuildingModel building)
		{
			var infos = user.buildings.Available()
				.Where(x => skillParam.buildingIds.Any(y => y == x.def));

			return infos.Any() ;
		}
		public override void Invoke (UserModel user, BuildingModel building)
		{
			if(HasEffect(user, building))
			{
				user.GetCoinAreaBuildingsSkill (building);
			}
			else
			{	
				// Requires notInvokableMessages to hold at least one entry.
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
			return true ;
		}

		/// <summary>
		/// 金貨が取得できる建物の効果だけ移す場合
		/// </summary>
		/// <value>The is effect coin from target buildings.</value>
		public override bool isEffectCoinFromTargetBuildings
		{
			get{ return true; } 
		}
		
	}
	
}
