
/*
 * Names the selectors that choose among grid cells or buildings. PLACING_ members filter or pick
 * cells, and BUILDING_MODEL_ members filter or pick buildings. NONE is 0 and the default. The
 * other members take implicit values in declaration order, so inserting one mid-list renumbers
 * every later member.
 */
namespace President.Models.Npc {
	public enum SelectorType {
		NONE,

		/**
		 * 人口供給源が近くにあるマス目
		 */
		PLACING_CLOSE_TO_HOUSE_IF_PEOPLE_SUPPLIER,
		/**
		 * 道路に接続しているマス目
		 */
		PLACING_CONNECT_TO_ROAD,
		/**
		 * 役割を果たせていない建物が可能な限り満たされる配置
		 */
		BUILDING_MODEL_FIX_UNSUPPLIED_BUILDING,
		/**
		 * 支援建物に接続している建物が可能な限り満たされる配置
		 */
		BUILDING_MODEL_FIX_UNSUPPORTED_HOUSE,
		/**
		 * 人口の供給を最大限受けられて、かつ最低限満たされるマス目
		 */
		PLACING_RECEIVE_MAXIMUM_PEOPLE,
		/**
		 * 配置不可のマス目はずす
		 */
		PLACING_REJECT_IF_NOT_PLACABLE,

		/// <summary>
		/// This member's value is 7, one after PLACING_REJECT_IF_NOT_PLACABLE at 6.
		/// </summary>
		PLACING_REJECT_IF_REQUIRE_ROAD,

		/**
		 * マス目内の資源がまかなえる場合は脱落
		 */
		BUILDING_MODEL_REJECT_IF_RESOURCE_IS_FULL,
		/**
		 * マス目内の資源が不足を起こしている場合はそのまま選択
		 */
		BUILDING_MODEL_SELECT_IF_RESOURCE_IS_NOT_ENOUGH,
		/**
		 * 解放されたマスの中から探す
		 */
		PLACING_SELECT_OPENED_POSITION,
		/**
		 * 道路を塞いでいるなら選択
		 */
		BUILDING_MODEL_SELECT_ROAD_BLOCKING_BUILDING,
		/**
		 * 撤去できない建物は脱落
		 */
		BUILDING_MODEL_REJECT_IF_ROAD,
		/**
		 * 移動できない建物はカット
		 */
		BUILDING_MODEL_REJECT_IF_UNMOVEABLE,

		/**
		 * 資源不足を起こしている建物を優先して直す
		 */
		BUILDING_MODEL_FIX_UNAVAILABLE_RESOURCE,

		/**
		 * 商業ビルがない場合建てなおしを誘発するモデルだけを残し、商業ビルは残す。
		 */
		SELECT_IF_NO_COMMERCIAL,
	}
}
