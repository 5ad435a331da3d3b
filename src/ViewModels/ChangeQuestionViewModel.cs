using President.Models;

namespace President.ViewModels
{
	/// <summary>
	/// 特殊アカウント 合言葉変更ViewModel
	/// </summary>
	public class ChangeQuestionViewModel : AdvancedRegistrationViewModel 
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ChangeQuestionViewModel (AccountChangeQuestionInfo info) : base (info)
		{
			// This is added after the base constructor's handler, so the question type is stored
			// before this handler closes the list.
			OnSelectQuestion += __OnSelectQuestion;
		}


		/// <summary>
		/// 質問リストの状態フラグ
		/// オープンタグでtrue/クローズでfalse
		/// </summary>
		public bool questionListOpened{ get; private set;}



		/// <summary>
		/// 質問リストオープン
		/// </summary>
		protected void OnOpenQuestionList()
		{
			questionListOpened = true;
			SetDirty ();
		}

		/// <summary>
		/// 質問リストクローズ 
		/// </summary>
		protected void OnCloseQuestionList()
		{
			questionListOpened = false;
			SetDirty ();
		}

		/// <summary>
		/// 質問リストリスト選択
		/// </summary>
		protected void __OnSelectQuestion(object value)
		{
			// Selecting a question only closes the list here. The chosen value is stored by the
			// base handler.
			questionListOpened = false;
			SetDirty ();
		}
	}
}
