using President.Views;

/// <summary>
/// アカウントメニュー画面。ボタンは AccountMenuViewModel のコマンドに結ばれる
/// </summary>
[UnselectGrid]
public class PanelAccountMenu : BasicPanel
{
}
