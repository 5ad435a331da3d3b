/*
 * Wraps one StoreShieldDef as a store entry. Its properties read the def on each get, and the
 * private OnPurchase and OnInfo pass that same def to their events. The events start with empty
 * handlers, so raising them with no subscriber does not throw.
 */
using System;
using President.Models.Defs;

namespace President.ViewModels
{
	/// <summary>
	/// 攻撃を防ぐシールドの商品一つの ViewModel
	/// </summary>
	public class ShieldTabViewModel : ViewModel
	{
		readonly StoreShieldDef m_def;

		public event Action<StoreShieldDef> OnPurchaseCallback = (_) => { };
		public event Action<StoreShieldDef> OnInfoCallback = (_) => { };

		public ShieldTabViewModel(StoreShieldDef def)
		{
			m_def = def;
		}

		public string title { get { return m_def.title; } }
		public int gold { get { return m_def.gold; } }

		/// <summary>
		/// How long the shield holds.
		/// </summary>
		public string time { get { return LanguageHelper.FormatTimeSpan(TimeSpan.FromMinutes(m_def.minutes), 3); } }

		public SpriteRepresentation sprite { get { return SpriteRepresentation.Common(m_def.asset); } }

		void OnPurchase()
		{
			OnPurchaseCallback(m_def);
		}

		void OnInfo()
		{
			OnInfoCallback(m_def);
		}
	}
}
