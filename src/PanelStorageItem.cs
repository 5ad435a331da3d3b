using President.Views;

/// <summary>
/// 生産品の倉庫画面 (ProductDepotPanel)。一覧は StorageViewModel に結ばれる
/// </summary>
[UnselectGrid]
[IgnoreWhenNotReady]
public class PanelStorageItem : BasicPanel
{
}
