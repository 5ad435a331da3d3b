/*
 * Binds a login bonus view model to the panel's BindingContext and hides the panel when the model
 * raises OnClose.
 */
using President.Binders;
using President.ViewModels;
using President.Views;

/// <summary>
/// ログインボーナス画面。閉じると隠れる
/// </summary>
[UnselectGrid]
public class PanelLoginBonus : Panel
{
	LoginBonusViewModel m_viewModel;

	public void Setup(LoginBonusViewModel viewModel)
	{
		m_viewModel = viewModel;
		m_viewModel.OnClose += Hide;
		GetComponent<BindingContext>().SetViewModel(viewModel);
	}
}
