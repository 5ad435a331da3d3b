namespace President.Models
{
	/// <summary>
	/// NONE is 0 and so the default for an unset action.
	/// </summary>
	public enum WeakActionType
	{
		NONE,

		PLOT_MARKER, // マーキング
		REMOVE_MARKER, // マーキング削除
		TAP, // タップ
	}
}
