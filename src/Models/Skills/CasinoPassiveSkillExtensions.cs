using System.Collections.Generic;
using System.Linq;

namespace President.Models.Skills
{
	public static class CasinoPassiveSkillExtensions
	{
		/// <summary>
		/// The first casino skill of the list, or null.
		/// </summary>
		public static CasinoPassiveSkill GetCasinoSkill( this IEnumerable<Defs.BuildingPassiveSkill> skills )
		{
			return skills.OfType<CasinoPassiveSkill>().FirstOrDefault();
		}

		public static bool HasCasinoSkill( this IEnumerable<Defs.BuildingPassiveSkill> skills )
		{
			return GetCasinoSkill( skills ) != null;
		}
	}
}
