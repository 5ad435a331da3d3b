namespace President.Models
{
	/// <summary>
	/// No NONE member, so the default value of a field of this type is LOSING.
	/// </summary>
	public enum PvPSkillEvent
	{
		LOSING,//負ける
		COIN,//お金
		BOMB,//爆発
		CHANGE_OWNER, //テイクオーバー成功
		BOSS,
	}
}
