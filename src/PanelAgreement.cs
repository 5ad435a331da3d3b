using System;
using UnityEngine;
using President;
using President.App;
using President.Models;
using President.Models.Apis;
using President.Views;

/// <summary>
/// プレイヤー名の入力画面 (InputPlayerName)。名前変更にも使い、その場合は規約の部分を隠して
/// 今の名前から編集する
/// </summary>
[UnselectGrid]
public class PanelAgreement : BasicPanel
{
	[SerializeField] TextMesh m_nameText;
	[SerializeField] GameObject m_agreementRoot;

	string m_name = string.Empty;
	bool m_isRename;

	bool m_closedByOk;

	/// <summary>
	/// Raised once the panel has hidden itself after OK; a close or back request goes through the
	/// view model instead.
	/// </summary>
	public event Action OnHide = () => { };

	public void InitializeAsRename()
	{
		m_isRename = true;
		if (m_agreementRoot != null) m_agreementRoot.SetActive(false);
		SetName(Session.current.self.name);
	}

	void SetName(string name)
	{
		m_name = name ?? string.Empty;
		if (m_nameText != null) m_nameText.SetText(m_name);
	}

	void OnKeyboard(Button b)
	{
		var keyboard = b.gameObject.GetComponent<Keyboard>();
		keyboard.Open((result, text) => {
			if (result == Keyboard.RESULT.SUCCESS) SetName(text.Trim());
		});
	}

	void OnOk()
	{
		if (string.IsNullOrEmpty(m_name)) {
			GameUI.Instance.ShowAlertDialog(GameString.GetString(Message.Common_msg.INPUT_NAME), () => { });
			return;
		}
		if (!m_isRename) {
			m_closedByOk = true;
			Hide();
			return;
		}

		var name = m_name;
		Lock();
		new AssignName(name).Request((Error e, AssignName.Response r) => {
			Unlock();
			if (e.hasError) {
				GameUI.Instance.ShowAlertDialog(e.message, () => { });
				return;
			}
			// The name is changed locally only once the server has accepted it.
			Session.current.self.name = name;
			Main.Instance.UpdateLoginUserModel(Session.current.self);
			m_closedByOk = true;
			Hide();
		});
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
