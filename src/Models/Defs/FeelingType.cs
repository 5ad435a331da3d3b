namespace President.Models.Defs {
	/// <summary>
	/// POSITIVE is 0, so an unset feeling reads as POSITIVE.
	/// </summary>
	public enum FeelingType {
		POSITIVE,//ポジティブ
		NEGATIVE,//ネガティブ
		NEUTRAL,//ニュートラル
		MISSION,//ミッション
		TRAVEL,//観光
		HUNT,//お狩り
		STALL,//屋台
		GARBAGE,//散乱ゴミ
		HUNT_HELP,//お狩り勝利 助けて貰います
		CHALLENGE, //勝負
	}
}
