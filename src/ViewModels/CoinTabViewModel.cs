using System;
using President.Models.Defs;

namespace President.ViewModels
{
	/// <summary>
	/// ゴールドでコインを買う商品一つの ViewModel
	/// </summary>
	public class CoinTabViewModel : ViewModel
	{
		readonly StoreCoinDef m_def;

		public event Action<StoreCoinDef> OnPurchaseCallback = (_) => { };

		public CoinTabViewModel(StoreCoinDef def, bool isTutorial)
		{
			m_def = def;
			this.isTutorial = isTutorial;
		}

		/// <summary>
		/// In the tutorial the purchase is only shown.
		/// </summary>
		public bool isTutorial { get; private set; }

		public int gold { get { return m_def.gold; } }
		public int coin { get { return m_def.coin; } }
		public SpriteRepresentation sprite { get { return m_def.sprite; } }

		void OnPurchase()
		{
			OnPurchaseCallback(m_def);
		}
	}
}
