using President.Views;

/// <summary>
/// スタッフの選択画面 (StaffSelectPanel)
/// </summary>
[UnselectGrid]
[IgnoreWhenNotReady]
public class PanelStaffList : BasicPanel
{
	void OnClose()
	{
		Hide();
	}
}
