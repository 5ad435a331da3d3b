
namespace President.Models.Defs {
	/// <summary>
	/// WALK is 0 and so the default action.
	/// </summary>
	public enum MobActionType {
		WALK, // 徒歩
		RUN, // 走る
		STOP, // 止まる
	}
}
