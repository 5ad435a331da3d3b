namespace President.Models
{
	/// <summary>
	/// The numeric markers in the comments (0, 5, 10, 15, 20) track implicit ordinals; inserting a
	/// member mid-list makes them and any stored values wrong.
	/// </summary>
	public enum SkillType
	{
		DUMMY,//0
		TAKE_HAPPENING,
		REDUCE_HAPPENING_HP,
		SUPPORT_HAPPENING,
		PROTECT_BUYOUT,

		INCREASE_BUYOUT_COIN, // 5 買い取り報酬:上昇
		MOVE_COIN_FROM_SINGLE, // 単発コインの移動
		BOOST_COIN_COMMERCIAL, // 商業:報酬UP
		BOOST_BUYOUT_COMPLETE, // 買い取り完了:時間短縮
		COLLECT_COIN_COMMERCIAL_LOGOUT, // 商業:オフライン報酬回収

		RESET_COLLECT_COIN_COMMERCIAL, // 10 コイン回収促進
		CREATE_METEORITE, // 捨てゴミ発生
		PROTECT_METEORITE, // 捨てゴミ停止
		CREATE_EVENTPANEL, // お知らせ通知用天災
		MOVE_SINGLE_COIN, // 単発 : コイン:移動

		HIGH_SPEED_COLLECT_COIN, // 15 単発 : コイン:高速回収
		GET_COIN_NUMBER_OF_COMMERCIAL, // 商業:参照取得
		GET_COIN_RANGE_PEOPLE, // 居住:範囲取得
		GET_COIN_TOTAL_PEOPLE, // 居住:全体取得
		COLLECT_TAX, // 居住:自動回収

		GET_COIN_RANGE_COMMERCIAL, // 20 商業:商業建物取得
		GET_COIN_ALL_RANGE_COMMERCIAL, // 商業:自身全体取得
		GET_COIN_RANGE_HOUSE_SQUARES, // 敷地:居住建物取得
		GET_COIN_BASE_BUILDING_RANK, // 本社:建物count取得
		GET_RANDOM_ITEM, // ドロップ隕石
		BOOST_BUILDING_COMPLETE_TIME, // フィーバー:効果

		BOOST_BUILDING_COMPLETE_TIME_BY_RATE, // フィーバー:率
		TAKE_RANDOM_PVP_EVENT, // 奪われたイベント
		FEVER_MINING, // 単発 : 臨時処理
		DESTROY_BUILDING_OBJECT_RANDOM, // 災害: 接触地点、以外建物破壊
		COMPLETE_BUILDING_RANDOM,//購入完了(対象に限らない)

		//----------------------------------------------------
		FINISH_ALL_PRODUCT_GENERATE_ITEM, // カプセル捨て

		FORCE_CANCEL_BUY_OUT, // 単発: 強制買い取りキャンセル
		AUTO_COLLECT_OTHER, // 商業: 還流
		BOOST_ACTIVE_SKILL_COOL_TIME, // 技リチャージ
		GENERATE_ATTACKER, // 敵生成
		SNATCH_BUILDINGS, // スナッチ
	}
}
