/*
 * Passive skill that adds its parameter value, cast to int, to the people-supply change; the rate
 * argument is not modified.
 */
using System;
using President.Models.Defs;

namespace President.Models.Skills
{
	[Serializable]
	[SubClass( PassiveSkillType.SEND_PEOPLE_UP )]
	public class SendPeopleUpPassiveSkill : SendPeoplePassiveSkill
	{
		public override void ManipulatePeopleSupply( ref int changedValue, ref float changedValueRate )
		{
			changedValue += (int)skillParam.value;
		}
	}
}
