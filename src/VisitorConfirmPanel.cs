using UnityEngine;
using President.Grid;
using President.Models;
using President.Views;

/// <summary>
/// 来訪者 (アバター) の確認画面。選んだアバターのモデルを表示する
/// </summary>
[UnselectGrid]
public class VisitorConfirmPanel : BasicPanel
{
	[SerializeField] Transform m_modelLocator;
	Visitor m_visitor;

	/// <summary>
	/// Builds the avatar of the passport under the locator; the model appears once its assets
	/// have loaded.
	/// </summary>
	public void CreateModel(PassportModel passport)
	{
		DestroyModel();
		m_visitor = Visitor.Create(passport, (visitor, holder, error) => {
			if (visitor == null || visitor.modelObject == null) return;
			var t = visitor.modelObject.transform;
			t.localPosition = new Vector3(0f, 0f, -10f);
			t.localScale = Vector3.one;
			visitor.gameObject.SetLayerRecursively(LayerManager.GameUI);
			visitor.stateManager.Enter<VisitorIdle>();
		});

		var vt = m_visitor.transform;
		vt.parent = m_modelLocator;
		vt.localPosition = Vector3.zero;
		vt.localScale = Vector3.one;
		vt.localRotation = Quaternion.identity;
	}

	void DestroyModel()
	{
		if (m_visitor != null) {
			Destroy(m_visitor.gameObject);
			m_visitor = null;
		}
	}

	protected override void OnPanelHided(bool temporary)
	{
		base.OnPanelHided(temporary);
		if (!temporary) DestroyModel();
	}
}
