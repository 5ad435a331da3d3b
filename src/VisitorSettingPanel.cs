using UnityEngine;
using President.Grid;
using President.Views;

/// <summary>
/// 来訪者 (アバター) の設定画面。アバター・服の色・肌の色のスピナーと、選んだアバターのモデルを持つ
/// </summary>
[UnselectGrid]
public class VisitorSettingPanel : BasicPanel
{
	[SerializeField] Spinner m_avatarSpinner;
	[SerializeField] Spinner m_skinColorSpinner;
	[SerializeField] Spinner m_clothColorSpinner;
	[SerializeField] Transform m_modelRoot;

	Visitor m_visitor;

	public Spinner AvatarSpinner { get { return m_avatarSpinner; } }
	public Spinner SkinColorSpinner { get { return m_skinColorSpinner; } }
	public Spinner ClothColorSpinner { get { return m_clothColorSpinner; } }

	/// <summary>
	/// Shows the visitor in place of the previous one.
	/// </summary>
	public void SetModel(Visitor visitor)
	{
		if (m_visitor != null && m_visitor != visitor) {
			Destroy(m_visitor.gameObject);
		}
		m_visitor = visitor;

		var t = visitor.transform;
		t.parent = m_modelRoot;
		t.localPosition = Vector3.zero;
		t.localScale = Vector3.one;
		t.localRotation = Quaternion.identity;
		visitor.gameObject.SetLayerRecursively(LayerManager.GameUI);
		if (visitor.modelObject != null) {
			visitor.stateManager.Enter<VisitorIdle>();
		}
	}

	/// <summary>
	/// Removes the shown model, so the confirm step's model is the only one on screen.
	/// </summary>
	public void DestroyModelRoot()
	{
		if (m_modelRoot != null) {
			Destroy(m_modelRoot.gameObject);
			m_modelRoot = null;
		}
		m_visitor = null;
	}
}
