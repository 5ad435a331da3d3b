/*
 * Passive skill that subtracts its parameter value from the people-supply change and leaves the
 * rate argument untouched.
 */
using System;
using President.Models.Defs;

namespace President.Models.Skills
{
	[Serializable]
	[SubClass( PassiveSkillType.SEND_PEOPLE_DOWN )]
	public class SendPeopleDownPassiveSkill : SendPeoplePassiveSkill
	{
		public override void ManipulatePeopleSupply( ref int changedValue, ref float changedValueRate )
		{
			// The cast truncates, so a value of 2.7 subtracts 2.
			changedValue -= (int)skillParam.value;
		}
	}
}
