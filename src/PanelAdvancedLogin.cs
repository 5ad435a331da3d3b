using President.Views;

/// <summary>
/// 特殊アカウントのログイン画面と、その選択画面 (AdvancedLoginPanel / AdvancedLoginSelectPanel)。
/// 入力とボタンは view model のコマンドに結ばれる
/// </summary>
[UnselectGrid]
public class PanelAdvancedLogin : BasicPanel
{
}
