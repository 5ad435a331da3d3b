/*
 * Each time the panel is shown, it passes the banner of its CityLogViewModel to its ad banner.
 */
using UnityEngine;
using President.Binders;
using President.ViewModels.PanelStorage;
using President.Views;

/// <summary>
/// 街のできごとの記録 (シティログ) 画面。上に広告バナーを出し、一覧は CityLogViewModel に結ばれる
/// </summary>
[UnselectGrid]
[IgnoreWhenNotReady]
public class CityLogPanel : Panel
{
	[SerializeField] CityLogAdBanner m_banner;

	protected override void OnPanelShowing()
	{
		base.OnPanelShowing();

		var viewModel = GetComponent<BindingContext>().viewModel as CityLogViewModel;
		// Another view model type, a missing banner component or an empty banner string leaves the
		// banner as it was.
		if (viewModel != null && m_banner != null && !string.IsNullOrEmpty(viewModel.banner)) {
			m_banner.SetBanner(viewModel.banner);
		}
	}
}
