namespace President.Models
{
	/// <summary>
    /// 常にTrueを返すコンディション
    /// </summary>
	[StaticSerializable][SubClass(ConditionType.NONE)]
	public partial class NoneCondition : TargetUserCondtion
	{
		/// <summary>
		/// 目標値を返す
		/// </summary>
		public override int GetTargetValue()
		{
			// Current and target are both fixed at 1, so this condition is met regardless of
			// value.
			return 1;
		}

		/// <summary>
		/// 現在の値を返す
		/// </summary>
		public override int GetCurrentValue(UserModel user)
		{
			return 1;
		}
	}
}
