using President.Views;

/// <summary>
/// パスワード・合言葉を忘れた人向けの問い合わせ入力画面。入力とボタンは ForgotPasswordViewModel に結ばれる
/// </summary>
[UnselectGrid]
public class PanelForgotPassword : BasicPanel
{
}
