/*
 * Shared base for the area coin-capacity passive skills. The parameter block holds optional
 * building and building-type filters, IsEffect applies them to a target building, and description
 * fills the skill's description template from the same filters plus the rounded parameter value.
 * Both coin getters return zero here, and each concrete subclass overrides only one of them to
 * turn the stored value into a flat or rate change.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace President.Models.Skills
{
	public abstract class AreaCollectCoinCapacityPassiveSkill : President.Models.Defs.BuildingPassiveSkill, IHasDescriptionAttribute, IHasPassiveCoinRate, IHasPassiveCoinValue, IHasEffectBuildingModel, AreaCoinEffectivePassiveSkill

	{
		public class AddSkillParam : President.Models.Defs.BuildingPassiveSkill.SkillParam
		{
			[Optional]
			[SerializableField("buildingIds")]
			protected List<Def<President.Models.Defs.BuildingDef>.Ref> m_buildingIds = new List<Def<President.Models.Defs.BuildingDef>.Ref> ();

			[Optional]
			[SerializableField("buildingTypes")]
			protected List<Def<President.Models.Defs.BuildingTypeDef>.Ref> m_buildingTypes = new List<Def<President.Models.Defs.BuildingTypeDef>.Ref> ();

			/// <summary>
			/// Resolves every stored reference again on each read and returns a new list each time.
			/// </summary>
			public List<President.Models.Defs.BuildingDef> buildingIds
			{
				get
				{
					return m_buildingIds.Select (x => x.Value).ToList ();
				}
			}
			
			public List<President.Models.Defs.BuildingTypeDef> buildingTypes
			{
				get
				{
					return m_buildingTypes.Select (x => x.Value).ToList ();
				}
			}
		}

		[SerializableField("skillParam", "パッシブスキルパラメーター")]
		protected AddSkillParam m_skillParam;


		public override President.Models.Defs.BuildingPassiveSkill.SkillParam skillParam
		{
			get
			{
				return m_skillParam;
			}
		}

		protected AreaCollectCoinCapacityPassiveSkill()
		{
		}

		public virtual int GetCoinRate()
		{
			return 0;
		}
		
		public virtual int GetCoinValue()
		{
			return 0;
		}

		public virtual bool IsEffect(BuildingModel target)
		{
			// An empty filter places no restriction, and a building must pass both filters. With
			// no building ids and types [T], any building whose definition has type T is affected.
			return (m_skillParam.buildingIds.IsNullOrEmpty () || m_skillParam.buildingIds.Contains (target.def))
				&& (m_skillParam.buildingTypes.IsNullOrEmpty () || m_skillParam.buildingTypes.Contains (target.def.type));
		}

		public virtual string description
		{ 
			get
			{
				// Arguments go in the order building names, type names, then rounded value. With
				// one building and no types, the value is the second argument. The value is used
				// as stored, without the sign change the Down subclasses apply.
				var list = new List<object>();
				foreach (var buildingDef in m_skillParam.buildingIds) {
					list.Add (buildingDef.name);
				}
				foreach (var buildingTypeDef in m_skillParam.buildingTypes) {
					list.Add (buildingTypeDef.name);
				}
				list.Add (Mathf.RoundToInt (skillParam.value));
				return this.descDef.GetDescription (list.ToArray(), false, true);
			}
		}
	}
}
