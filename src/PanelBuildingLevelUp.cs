using President.Views;

/// <summary>
/// ビルのレベルアップ画面。ボタンは LevelUpViewModel のコマンドに結ばれる
/// </summary>
[UnselectGrid]
[IgnoreWhenNotReady]
public class PanelBuildingLevelUp : BasicPanel
{
}
