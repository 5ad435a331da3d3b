using UnityEngine;
using President.Views;

/// <summary>
/// スクリーンショットの共有画面。撮った画像を表示する
/// </summary>
[UnselectGrid]
public class PanelShareScreenShot : BasicPanel
{
	[SerializeField] Renderer m_screenShot;

	public void SetTexture(Texture2D texture)
	{
		if (m_screenShot != null) m_screenShot.material.mainTexture = texture;
	}

	/// <summary>
	/// Takes the image off the panel, so the caller can destroy it.
	/// </summary>
	public void RemoveTexture()
	{
		if (m_screenShot != null) m_screenShot.material.mainTexture = null;
	}
}
