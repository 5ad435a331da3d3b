/*
 * Checks whether the user's current area matches the area definition id held in value, giving 1 on
 * a match and 0 otherwise against a fixed target of 1.
 */
using C = Message.Common_msg;

namespace President.Models
{
	[SubClass(ConditionType.AREA)][StaticSerializable]
	public partial class AreaCondition : TargetUserCondtion
	{
		/// <summary>
		/// 説明文を返す
		/// </summary>
		public override string GetDescription()
		{ 
			// Here value is read as an area definition id rather than as a threshold, so the
			// description shows that area's name.
			var areaDef = Defs.AreaDef.Get(this.value);
			return string.Format(
				GameString.GetString(C.MISSION_TRIGGER_AREA),
				areaDef.name
			);
		}
		
		/// <summary>
		/// 現在の値を返す
		/// </summary>
		public override int GetCurrentValue(UserModel user)
		{
			// エリア一致だったら1を返す
			if(user.area.def.id != this.value)
			{
				return 0;
			}
			return 1;
		}

		/// <summary>
		/// 目標値を返す
		/// </summary>
		public override int GetTargetValue()
		{
			return 1;
		}
	}
}
