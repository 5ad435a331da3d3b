/*
 * Finds the support-happening skills among a building's available passive skills and reports the
 * largest parameter value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace President.Models.Skills
{
	public static class SupportHappeningParamPassiveSkillExtensions
	{
		public static IEnumerable<SupportHappeningParamPassiveSkill> GetSupportHappeningParamSkills( this IEnumerable<Defs.BuildingPassiveSkill> model )
		{
			return model.OfType<SupportHappeningParamPassiveSkill>();
		}

		public static int GetSupportHappeningMaxValue( this BuildingModel model )
		{
			var skills = model.availablePassiveSkills.GetSupportHappeningParamSkills();
			// Max throws on an empty sequence, so a building with no matching skill yields 0
			// instead.
			if( skills.Count() == 0 )
			{
				return 0;
			}
			return skills.Max( x => Round.ToInt( x.skillParam.value ) );
		}
	}
}
