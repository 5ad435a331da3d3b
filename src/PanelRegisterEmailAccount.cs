/*
 * Email account registration panel that binds an AdvancedRegistrationViewModel and shows or hides
 * a question list.
 */
using UnityEngine;
using President;
using President.Binders;
using President.Tweening;
using President.ViewModels;
using President.Views;

[UnselectGrid]
public class PanelRegisterEmailAccount : BasicPanel
{
	[SerializeField]
	private GameObject questionList;
	[SerializeField]
	private Tweener[] tweeners;

	/// <summary>
	/// Subscribes before binding so that picking a question closes the list. It then starts with
	/// the list hidden.
	/// </summary>
	public void SetViewModel(AdvancedRegistrationViewModel viewModel )
	{
		viewModel.OnSelectQuestion += arg => OnCloseQuestionList();
		this.GetComponent<BindingContext>().SetViewModel(viewModel);
		OnCloseQuestionList();
	}

	/// <summary>
	/// Shows the list and plays every tweener in order each time it opens.
	/// </summary>
	private void OnOpenQuestionList()
	{
		questionList.SetActive(true);
		foreach( var t in tweeners )
		{
			t.Play();
		}
	}

	private void OnCloseQuestionList()
	{
		questionList.SetActive(false);
	}
}
