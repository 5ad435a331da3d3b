/*
 * Lists the device's accounts from Native and lets the user pick one: the constructor preselects
 * the first account, selection copies its name into email, and both pass the account to the
 * UpdateAccount hook that subclasses override. The list-open flag only matters when more than one
 * account exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
	/// <summary>
	/// 特殊アカウント 登録UI
	/// </summary>
	public class GoogleAccountsViewModel : AdvancedRegistrationViewModel
	{
		GoogleAccount[] m_accounts;
		private bool m_accountListOpened;

		/// <summary>
		/// パブリックアカウントリスト
		/// </summary>
		public IEnumerable<ViewModel> googleAccounts
		{
			get{ 
		        // Runs when enumeration starts, so each enumeration refetches the accounts and
		        // refreshes the array that accountListOpened reads.
		        m_accounts = Native.Instance.getGoogleAccounts();
				if (m_accounts == null) {
					yield break;
				}
                foreach (var account in m_accounts)
				{
					yield return new GoogleAccountViewModel( account, this );
				}
			}
		}
		/// <summary>
		/// アカウント追加オープン
		/// </summary>
		protected void OnOpenAccountList()
		{
			m_accountListOpened = true;
			SetDirty ();
		}

		/// <summary>
		/// アカウント追加クローズ 
		/// </summary>
		protected void OnCloseAccountList()
		{
			m_accountListOpened = false;
			SetDirty ();
		}

		/// <summary>
		/// アカウント選択
		/// </summary>
		protected void OnSelectAccount(object account)
		{
			var googleAccount = account as GoogleAccount;
			// A non-account argument leaves email unchanged but still closes the list.
			if(googleAccount != null){
				email = googleAccount.name;
				UpdateAccount(googleAccount);
			}
			m_accountListOpened = false;
			SetDirty ();
		}


		/// <summary>
		/// アカウントリストオープン状態
        /// アカウントリストが1の場合は非表示
		/// </summary>
		public bool accountListOpened { 
			get {
				// With no accounts or a single one there is nothing to choose, so the list never
				// reports open.
				if(m_accounts == null || m_accounts.Length <= 1){
					return false;
				} else {
					return m_accountListOpened;
				}
			}
		} 

		/// <summary>
		/// email
		/// </summary>
		public String email{ get; private set;}
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public GoogleAccountsViewModel (RegistrationInfo info) : base (info)
		{
			m_accounts = Native.Instance.getGoogleAccounts ();

			if (m_accounts != null && m_accounts.Length > 0) {
				var a = m_accounts [0];
				email = a.name;
				// Virtual call from the constructor: a subclass override runs before the subclass
				// constructor body.
				UpdateAccount (a);
			} else {
				email = string.Empty;
			}
		}

		virtual protected void UpdateAccount (GoogleAccount account)
		{
		}
	}
}
