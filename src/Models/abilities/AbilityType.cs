namespace President.Models.abilities
{
	/// <summary>
	/// DUMMY takes 0, so a default value matches no ability.
	/// </summary>
	public enum AbilityType
	{
		DUMMY,
		TAKE_HAPPENING, // 天災解消
		COLLECT_COIN, // コイン回収
		COLLECT_ITEM, // アイテム回収
		ATTACK_HEAD_OFFICE, // 本社攻撃
		ATTACK_AROUND_DEFENSE_BUILDING, // 周囲の防衛施設攻撃
		DEFENCE, // 防御
	}
}
