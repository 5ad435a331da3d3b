/*
 * Uses the user's battle points as the current value, which the base class compares against value
 * as the target.
 */
using C = Message.Common_msg;

namespace President.Models
{
	[StaticSerializable][SubClass(ConditionType.BATTLEPOINT)]
	public partial class BattlePointCondition : TargetUserCondtion
	{
		/// <summary>
		/// 現在の値を返す
		/// </summary>
		public override int GetCurrentValue(UserModel user)
		{
			return user.battlePoint;
		}
	}
}
