namespace President.Models
{
	/// <summary>
	/// NONE is 0 and so the default before any status is known.
	/// </summary>
	public enum TournamentStatusType
	{
		NONE,
		PLAYING,//プレイ中
		MATCHING,//対戦中
		NUMBER_MATCHING,//対戦組み合わせ発表中
		END,//終了
		REWARD,//報酬受け取り終わり
	}
}
