
namespace President.Models.Defs {
	/// <summary>
	/// HUMAN is 0 and so the default mob type.
	/// </summary>
	public enum MobType {
		HUMAN, // 人
		CAR, // 乗り物
		CIRCLE, // ぐるぐる
		MISSION, // クエスト
		MANHOLE, // マンホール(抜打ち)
		GARBAGE, // 散乱ゴミ
		ANIMAL, // 動物
		FISH, // 魚
		SHIP, // 船
	}
}
