/*
 * Every time the panel is about to show, it binds a new StorageItemViewModel built from UseItem,
 * so UseItem has to be set before the panel is shown.
 */
using President.Binders;
using President.Models;
using President.ViewModels;
using President.Views;

/// <summary>
/// 生産品の使い道を示す画面。表示する品は UseItem で渡す
/// </summary>
[UnselectGrid]
[IgnoreWhenNotReady]
public class PanelProductUse : BasicPanel
{
	public ItemModel UseItem { get; set; }

	protected override void OnPanelShowing()
	{
		base.OnPanelShowing();
		GetComponent<BindingContext>().SetViewModel(new StorageItemViewModel(null, UseItem));
	}

	void OnClose()
	{
		Hide();
	}
}
