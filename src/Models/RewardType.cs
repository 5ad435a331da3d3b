namespace President.Models
{
	/// <summary>
	/// Shares ordinals 0 to 6 with PresentType; DEVELOPMENT_POINT and PICTURE exist only here.
	/// </summary>
	public enum RewardType {
		NONE,
		BUILDING, // 建物
		ITEM, // アイテム
		COIN, // クレジット
		GOLD, // ゴールド
		POINT, // ポイント(敗北)
		STAFF, // スタッフ
		DEVELOPMENT_POINT, // 開発ポイント
		PICTURE, // ピクチャ
	}
}
