using UnityEngine;
using President.Binders;
using President.Grid;
using President.Models;
using President.ViewModels;

/// <summary>
/// The card of a visitor the player touched: thank them, follow or unfollow them.
/// </summary>
public class ThankYou : MonoBehaviour
{
	ThankYouViewModel m_viewModel;

	/// <summary>
	/// Shows the card for the visitor, reusing it when it is already open.
	/// </summary>
	public void Set(Visitor visitor)
	{
		if (m_viewModel == null) {
			m_viewModel = new ThankYouViewModel(visitor);
			m_viewModel.OnThankYou += OnThankYou;
			m_viewModel.OnFollow += () => SetFollow(true);
			m_viewModel.OnUnFollow += () => SetFollow(false);
			GetComponent<BindingContext>().SetViewModel(m_viewModel);
		} else {
			m_viewModel.UpdateModel(visitor);
			m_viewModel.SetDirty();
		}
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// The visitor's follow state came from the server.
	/// </summary>
	public void OnUpdateFollowStatus()
	{
		if (m_viewModel != null) m_viewModel.SetDirty();
	}

	void OnThankYou()
	{
		var visitor = m_viewModel.visitor;
		if (!m_viewModel.enableThankYou || visitor == null) return;

		// Thanks go once per visitor, through the visit's social actions.
		visitor.model.sendThankYou = true;
		Session.current.user.VisitorThankYou(visitor.model.id);
		visitor.ThankYouEffect();
		m_viewModel.SetDirty();
	}

	void SetFollow(bool follow)
	{
		var visitor = m_viewModel.visitor;
		if (visitor == null) return;

		m_viewModel.enableUI = false;
		m_viewModel.SetDirty();
		// The card shows the state the server holds after the change.
		UserRelationshipModel.SetFollow(visitor.model.id, follow, m => {
			HttpManager.I.GetFollowStatus(visitor.model.id, status => {
				visitor.UpdateFollowStatus(status);
				m_viewModel.enableUI = true;
				m_viewModel.SetDirty();
			});
		});
	}
}
