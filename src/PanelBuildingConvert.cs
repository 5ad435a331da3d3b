using President.Views;

/// <summary>
/// 倉庫のビルを別の物に変換する画面。選択と変換は BuildingConvertViewModel で扱う
/// </summary>
[UnselectGrid]
[IgnoreWhenNotReady]
public class PanelBuildingConvert : BasicPanel
{
}
