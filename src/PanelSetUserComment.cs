using System;
using UnityEngine;
using President.App;
using President.Models;
using President.Views;

/// <summary>
/// プロフィールのひとことコメントの入力画面。今のコメントから編集する
/// </summary>
[UnselectGrid]
public class PanelSetUserComment : BasicPanel
{
	[SerializeField] TextMesh m_commentText;

	string m_comment;

	bool m_closedByOk;

	/// <summary>
	/// Raised once the panel has hidden itself after OK; a close or back request goes through the
	/// view model instead.
	/// </summary>
	public event Action OnHide = () => { };

	protected override void OnPanelShowing()
	{
		base.OnPanelShowing();
		SetComment(Session.current.self.comment);
	}

	void SetComment(string comment)
	{
		m_comment = comment ?? string.Empty;
		if (m_commentText != null) m_commentText.SetText(m_comment);
	}

	void OnKeyboard(Button b)
	{
		var keyboard = b.gameObject.GetComponent<Keyboard>();
		keyboard.Open((result, text) => {
			if (result == Keyboard.RESULT.SUCCESS) SetComment(text);
		});
	}

	/// <summary>
	/// No request for the comment exists in this client, so the comment is changed in the
	/// player's model only.
	/// </summary>
	void OnOk()
	{
		Session.current.self.comment = m_comment;
		Main.Instance.UpdateLoginUserModel(Session.current.self);
		m_closedByOk = true;
		Hide();
	}

	protected override void OnPanelHided(bool temporary)
	{
		base.OnPanelHided(temporary);
		if (!temporary && m_closedByOk) {
			m_closedByOk = false;
			OnHide();
		}
	}
}
