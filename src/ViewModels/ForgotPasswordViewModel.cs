/*
 * Forgot-password screen that adds name, rank and account-type inputs to the registration inputs
 * and tracks whether the question and account-type lists are open. Selecting an entry closes its
 * list and marks the view dirty.
 */
using President.Models;

namespace President.ViewModels
{
	/// <summary>
	/// 特殊アカウント パスワード・合言葉変更ViewModel
	/// </summary>
	public class ForgotPasswordViewModel : AdvancedRegistrationViewModel
	{
		/// <summary>
		/// 「提督名入力」確認
		/// </summary>
		public CommandWithArg OnInputName;

		/// <summary>
		/// 「操作ランク入力」確認
		/// </summary>
		public CommandWithArg OnInputRank;

		/// <summary>
		/// 「アカウント種別選択」確認
		/// </summary>
		public CommandWithArg OnSelectAccountType;


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ForgotPasswordViewModel(ForgotAccountInfo info) : base (info)
		{
			OnInputName += _OnInputName;
			OnInputRank += _OnInputRank;
			// This binds this class's own _OnSelectQuestion, which hides the base one; the base
			// handler added earlier still runs first and stores the question type, then this one
			// closes the list.
			OnSelectQuestion += _OnSelectQuestion;
			OnSelectAccountType += _OnSelectAccountType;

			// Defaults the selection to type 1, shown as the email account type.
			info.accountType = 1;
		}


		/// <summary>
		/// 質問リストの状態フラグ
		/// オープンタグでtrue/クローズでfalse
		/// </summary>
		public bool questionOpened{ get; private set;}
		/// <summary>
		/// アカウント種別リストの状態フラグ
		/// オープンタグでtrue/クローズでfalse
		/// </summary>
		public bool accountTypeOpened{ get; private set;}

		/// <summary>
		/// 選択アカウント種別番号
		/// 1または2
		/// </summary>
		public int accountType
		{ 
			get {return (m_info as ForgotAccountInfo).accountType; }
		}

		/// <summary>
		/// 選択アカウント種別名称
		/// </summary>
		public string accountTypeName
		{
			get {
				// Any value other than 1 shows the Google account type name.
				if(accountType == 1){
					return GameString.GetString(Message.Common_msg.ACCOUNT_TYPE_EMAIL);
				} else {
					return GameString.GetString(Message.Common_msg.ACCOUNT_TYPE_GOOGLE);
				}
			}
		}



		/// <summary>
		/// 質問リストオープン
		/// </summary>
		protected void OnOpenQuestionList()
		{
			questionOpened = true;
			SetDirty ();
		}

		/// <summary>
		/// 質問リストクローズ 
		/// </summary>
		protected void OnCloseQuestionList()
		{
			questionOpened = false;
			SetDirty ();
		}

		/// <summary>
		/// アカウント種別リストオープン
		/// </summary>
		protected void OnOpenAccountTypeList()
		{
			accountTypeOpened = true;
			SetDirty ();
		}
		/// <summary>
		/// アカウント種別リストクローズ 
		/// </summary>
		protected void OnCloseAccountTypeList()
		{
			accountTypeOpened = false;
			SetDirty ();
		}
			
		void _OnSelectQuestion(object _q)
		{
			questionOpened = false;
			SetDirty ();
		}

		void _OnSelectAccountType(object _type)
		{
			// The argument must be a numeric string, or int.Parse throws before SetDirty runs.
			accountTypeOpened = false;
			(m_info as ForgotAccountInfo).accountType = int.Parse((string)_type);
			SetDirty ();
		}
		/// <summary>
		/// Name and rank are stored as raw strings without SetDirty, so the view is not refreshed
		/// by these inputs.
		/// </summary>
		void _OnInputName(object _name)
		{
			(m_info as ForgotAccountInfo).userName = (string)_name;
		}
		void _OnInputRank(object _rank)
		{
			(m_info as ForgotAccountInfo).rank = (string)_rank;
		}
	}
}
