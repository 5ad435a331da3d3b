/*
 * Helpers that pick the snatch-parameter skills out of a building's available passive skills and
 * merge them into one deduplicated building-type list and one largest value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace President.Models.Skills
{

	public static class SnatchSkillParameterPassiveSkillExtensions
	{
		public static bool HasSnatchSkills( this IEnumerable<Defs.BuildingPassiveSkill> model )
		{
			return model.Any( x => x is SnatchSkillParameterPassiveSkill );
		}

		public static IEnumerable<SnatchSkillParameterPassiveSkill> GasSnatchSkills( this IEnumerable<Defs.BuildingPassiveSkill> model )
		{
			return model.OfType<SnatchSkillParameterPassiveSkill>();
		}

		/// <summary>
		/// Each type is added once, in first-seen order: skills listing A,B and B,C give A,B,C.
		/// With no snatch skills a new empty list is returned.
		/// </summary>
		public static List<Defs.BuildingTypeDef> GasSnatchSkillBuildingTypes( this BuildingModel model )
		{
			if( !model.availablePassiveSkills.HasSnatchSkills() )
			{
				return Enumerable.Empty<Defs.BuildingTypeDef>().ToList();
			}
			var skills = model.availablePassiveSkills.GasSnatchSkills();
			var buildingTypes = new List<Defs.BuildingTypeDef>();
			foreach( var x in skills )
			{
				var param = x.GetCustomSkillParam<SnatchSkillParameterPassiveSkill.SnatchSkillParam>();
				foreach( var i in param.buildingTypes )
				{
					if( buildingTypes.Contains( i ) ) { continue; }
					buildingTypes.Add( i );
				}
			}
			return buildingTypes;
		}

		/// <summary>
		/// Returns 0 when there is no snatch skill, because Max on an empty sequence throws; skill
		/// values 3 and 5 give 5.
		/// </summary>
		public static int GasSnatchSkillMaxValue( this BuildingModel model )
		{
			if( !model.availablePassiveSkills.HasSnatchSkills() ) { return 0; }
			var skills = model.availablePassiveSkills.GasSnatchSkills();
			return skills.Max( x =>
			Round.ToInt( x.GetCustomSkillParam<SnatchSkillParameterPassiveSkill.SnatchSkillParam>().value )
			);
		}
	}
}
