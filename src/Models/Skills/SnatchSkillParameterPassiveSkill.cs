/*
 * Passive skill whose parameter lists the building types it applies to, stored as definition
 * references.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace President.Models.Skills
{
	using President.Models.Defs;

	[Serializable]
	[SubClass( PassiveSkillType.SET_SNATCH_TARGET )]
	public class SnatchSkillParameterPassiveSkill : Defs.BuildingPassiveSkill
	{
		[SerializableField( "skillParam", "パッシブスキルパラメーター" )]
		protected SnatchSkillParam m_skillParam;

		public override Defs.BuildingPassiveSkill.SkillParam skillParam
		{
			get { return m_skillParam; }
		}

		[Serializable]
		public class SnatchSkillParam : Defs.BuildingPassiveSkill.SkillParam
		{
			[SerializableField( "buildingTypes" )]
			protected List<Def<BuildingTypeDef>.Ref> m_buildingTypes
			= new List<Def<Defs.BuildingTypeDef>.Ref>();

			/// <summary>
			/// Resolves every reference through Value into a new list on each read, so changes to
			/// the returned list leave the stored references unchanged.
			/// </summary>
			public List<BuildingTypeDef> buildingTypes
			{
				get { return m_buildingTypes.Select( x => x.Value ).ToList(); }
			}
		}
	}
}
