/*
 * Collects registration input from the view into a shared RegistrationInfo: each input command is
 * wired in the constructor to a handler that casts its argument to a string and stores it.
 * Subclasses reuse the same info object through m_info and add their own handlers to these
 * commands.
 */
using System;

using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
	/// <summary>
	/// 特殊アカウント 登録UI
	/// </summary>
	public class AdvancedRegistrationViewModel : BasicViewModel
	{
		/// <summary>
		/// 「アカウント追加」確認
		/// </summary>
		public Command OnOk;

		/// <summary>
		/// 「メールアドレス入力」確認
		/// </summary>
		public CommandWithArg OnInputEmail;

		/// <summary>
		/// 「パスワード入力」確認
		/// </summary>
		public CommandWithArg OnInputPassword;

		/// <summary>
		/// 「パスワード確認入力」確認
		/// </summary>
		public CommandWithArg OnInputPasswordConfirm;

		/// <summary>
		/// 「合言葉回答入力」確認
		/// </summary>
		public CommandWithArg OnInputSecretAnswer;

		/// <summary>
		/// 「合言葉選択」確認
		/// </summary>
		public CommandWithArg OnSelectQuestion;


		/// <summary>
		/// Shared with subclasses, which cast it to their own info type.
		/// </summary>
		protected RegistrationInfo m_info;

		/// <summary>
		/// 合言葉の質問
		/// </summary>
		public string secretQuestion{ get {return m_info.secretQuestion ;} }


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public AdvancedRegistrationViewModel(RegistrationInfo info)
		{
			m_info = info;
			OnInputEmail += _OnInputEmail;
			OnInputPassword += _OnInputPassword;
			OnInputPasswordConfirm += _OnInputPasswordConfirm;
			OnInputSecretAnswer += _OnInputSecretAnswer;
			OnSelectQuestion += _OnSelectQuestion;
		}

		void _OnInputEmail(object _mail)
		{
			m_info.mail = (string)_mail;
		}
		void _OnInputPassword(object _password)
		{
			m_info.password = (string)_password;
		}
		void _OnInputPasswordConfirm(object _password)
		{
			m_info.passwordConfirm = (string)_password;
		}
		void _OnInputSecretAnswer(object _answer)
		{
			m_info.secretAnswer = (string)_answer;
		}
		protected void _OnSelectQuestion(object arg)
		{
			// The argument must be a numeric string, or Int32.Parse throws; only this handler
			// marks the view dirty, so the view refreshes after a new question is chosen.
			m_info.secretQuestionType = Int32.Parse((string)arg);
			SetDirty ();
			
		}
		
	}
}
