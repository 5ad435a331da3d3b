/*
 * Shows one product's icon, name and coin cost, and when OnProduct fires, it hands that product to
 * whatever ProductAction holds.
 */
using System;
using UnityEngine;
using President;
using President.Models.Defs;

/// <summary>
/// 生産の選択肢一つ。押すとその品の生産を始める
/// </summary>
public class ProductTab : MonoBehaviour
{
	[SerializeField] tk2dSprite m_icon;
	[SerializeField] tk2dTextMesh m_nameText;
	[SerializeField] tk2dTextMesh m_coinText;

	public Action<BuildingProductItemDef> ProductAction;

	BuildingProductItemDef m_product;

	/// <summary>
	/// Init has to run before a press; otherwise the handler receives null.
	/// </summary>
	public void Init(BuildingProductItemDef product)
	{
		m_product = product;
		if (m_icon != null) m_icon.SetSprite(product.item.icon);
		if (m_nameText != null) m_nameText.SetText(product.item.name);
		if (m_coinText != null) m_coinText.SetText(product.needCoins.ToString("#,0"));
	}

	void OnProduct()
	{
		// If no handler has been assigned, a press does nothing.
		if (ProductAction != null) ProductAction(m_product);
	}
}
