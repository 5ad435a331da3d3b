/*
 * Result screen for one gacha draw. Setup fills in the building name, count, image and the
 * optional specialist, and hides the retry button. EnableRetry, called afterwards, shows the
 * button again. The close and retry handlers hand control back through the callbacks given in
 * those two calls.
 */
using System;
using UnityEngine;
using President;
using President.Models;
using President.Models.Defs;
using President.Views;

/// <summary>
/// ガチャの結果の画面。当たったビル (スペシャリストならその人) を見せ、閉じる・もう一度引くを選ぶ
/// </summary>
[UnselectGrid]
public class GachaResultPanel : BasicPanel
{
	/// <summary>
	/// The specialist that comes with the prize, and their picture.
	/// </summary>
	public class SpecialistData
	{
		public StaffDef def;
		public Texture2D image;
	}

	[SerializeField] tk2dTextMesh m_nameText;
	[SerializeField] tk2dTextMesh m_countText;
	[SerializeField] Renderer m_itemImage;
	[SerializeField] GameObject m_specialistRoot;
	[SerializeField] tk2dTextMesh m_specialistName;
	[SerializeField] Renderer m_specialistImage;
	[SerializeField] GameObject m_retryButton;

	Action m_onExit;
	Action<GachaResultPanel> m_onRetry;

	public GachaItemModel item { get; private set; }

	public void Setup(GachaItemModel item, Texture2D itemImage, SpecialistData specialist, Action onExit)
	{
		this.item = item;
		m_onExit = onExit;

		if (m_nameText != null) m_nameText.SetText(item.building.name);
		// The count shows only above one, for example "x3"; a single item leaves it empty.
		if (m_countText != null) m_countText.SetText(item.count > 1 ? "x" + item.count : string.Empty);
		// Renderer.material gives this renderer its own copy of the material, so the texture does
		// not change other renderers.
		if (m_itemImage != null) m_itemImage.material.mainTexture = itemImage;

		// The specialist block is shown only when a specialist is given.
		if (m_specialistRoot != null) m_specialistRoot.SetActive(specialist != null);
		if (specialist != null) {
			if (m_specialistName != null) m_specialistName.SetText(specialist.def.name);
			if (m_specialistImage != null) m_specialistImage.material.mainTexture = specialist.image;
		}
		// Every Setup hides retry again, so EnableRetry must come after Setup for the button to
		// stay visible.
		if (m_retryButton != null) m_retryButton.SetActive(false);
	}

	/// <summary>
	/// Offers another draw; onRetry runs when it is chosen.
	/// </summary>
	public void EnableRetry(Action<GachaResultPanel> onRetry)
	{
		m_onRetry = onRetry;
		if (m_retryButton != null) m_retryButton.SetActive(true);
	}

	void OnClose()
	{
		m_onExit.SafeInvoke();
	}

	void OnRetry()
	{
		// Does nothing until EnableRetry has set a handler; the panel passes itself to that
		// handler.
		if (m_onRetry != null) m_onRetry(this);
	}
}
