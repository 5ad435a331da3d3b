/*
 * Two staff motion modes, with BUILDING at 0 as the default.
 */
namespace President.Models {
	public enum StaffActionType {

		BUILDING,//建物に付随した動き
		ATTACH,//プレイヤーに付随した動き
	}
}
