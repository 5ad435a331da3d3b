
namespace President.Models.Npc {
	/// <summary>
	/// NONE is 0 and so means no strategy is chosen.
	/// </summary>
	public enum StrategyType {
		NONE,
		BUY_FROM_STORE, // ストアから買う
		BUYOUT, // 買い取り
		COLLECT, // 回収
		COMPLETE, // 完了
		CONNECT_ROAD, // 道路に接続
		EXPAND_AREA, // 会社を拡大
		MOVE_UNSUPPLIED_BUILDING, // 供給をしてないやつを移動させる
		OPEN_ROAD, // 道を開く
		OPTIMIZE_PLACE, // 配置を最適化
		PLACE_FROM_STORAGE, // 倉庫から使う
		PROMOTION, // 昇進
		FIX_ROAD, // 道を使った問題を解決する
		STORED_OPERATION, // 持ってる場所へ動かす
		INVOKE_ACTIVE_SKILL, // アクティブスキルを発動する
	}
}
