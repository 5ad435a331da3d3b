namespace President.Models
{
	/// <summary>
	/// Ordinals here line up with RewardType up to STAFF, but the two enums are separate types and
	/// need an explicit mapping.
	/// </summary>
	public enum PresentType
	{
		NONE,
		BUILDING,//建物
		ITEM,//アイテム
		COIN,//クレジット
		GOLD,//ゴールド
		POINT,//BP
		STAFF,//スタッフ
	}
}
