using President.Views;

/// <summary>
/// 誕生日設定の説明画面。次へと閉じるは BirthDescViewModel のコマンドで扱う
/// </summary>
[UnselectGrid]
public class BirthSettingDescriptionPanel : BasicPanel
{
}
