using UnityEngine;
using President.Binders;
using President.ViewModels;

/// <summary>
/// 対戦中の画面上部の情報 (予約ビルの知らせ・イベントパネル・進み具合)。GameViewModel の
/// pvpEventInfo に結ばれる
/// </summary>
public class PvPEventInfoHeader : MonoBehaviour
{
	PvPEventInfoViewModel m_viewModel;

	public void Initialize(PvPEventInfoViewModel viewModel)
	{
		m_viewModel = viewModel;
		var context = GetComponent<BindingContext>();
		if (context != null) context.SetViewModel(viewModel);
	}

	/// <summary>
	/// Shows another event panel's reel; the one it replaces is let go.
	/// </summary>
	public void SetEventPanelViewModel(PvPEventPanelInfoViewModel viewModel)
	{
		if (m_viewModel == null) return;

		var previous = m_viewModel.eventPanelInfo;
		m_viewModel.eventPanelInfo = viewModel;
		if (previous != null && previous != viewModel) previous.Dispose();
	}
}
