/*
 * One shop item for buying gold: Initialize wraps a PurchaseModel in a PurchaseViewModel and hands
 * it to the object's BindingContext.
 */
using President;
using President.Binders;
using President.Models;
using President.ViewModels;
using UnityEngine;

/// <summary>
/// ショップのゴールド購入 (課金) の一品。購入の処理はパネルが m_model.OnPurchase で受ける
/// </summary>
public class ExchangeTab : MonoBehaviour
{
	/// <summary>
	/// 課金の一品の ViewModel
	/// </summary>
	public class PurchaseViewModel : ViewModel
	{
		readonly PurchaseModel m_purchase;

		/// <summary>
		/// Starts with an empty handler, so raising the event with no subscriber does not throw.
		/// </summary>
		public event Command OnPurchase = () => { };

		public PurchaseViewModel(PurchaseModel purchase)
		{
			m_purchase = purchase;
		}

		/// <summary>
		/// These are read from the model on every access, so they always give its current values.
		/// </summary>
		public string productId { get { return m_purchase.productId; } }
		public int gold { get { return m_purchase.gold; } }
		public string priceText { get { return m_purchase.priceText; } }
		public SpriteRepresentation image { get { return m_purchase.image; } }

		void Purchase()
		{
			OnPurchase();
		}
	}

	/// <summary>
	/// Public so the owner can subscribe to OnPurchase after Initialize; it is null before then.
	/// </summary>
	public PurchaseViewModel m_model;

	public void Initialize(PurchaseModel purchase)
	{
		m_model = new PurchaseViewModel(purchase);
		GetComponent<BindingContext>().SetViewModel(m_model);
	}
}
