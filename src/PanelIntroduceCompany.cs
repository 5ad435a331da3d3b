/*
 * A panel that introduces a company. It binds a view model whose isBillCompany reads the current
 * session's user, and plays an animation and a sound effect when shown or hidden.
 */
using UnityEngine;

using President.Binders;
using President.Models;
using President.Models.Defs;
using President.ViewModels;

public class PanelIntroduceCompany : BasicPanel 
{
	public class CompanyViewModel : ViewModel
	{
		public bool isBillCompany
		{
			get 
			{
				return Session.current.user.IsBillCompany();
			}
		}
	}

	#region private method

	protected override void Start()
	{
		// ビューモデルにデータセットをした後に各バインダーを準備
		// バインド準備ができてるので親クラスのStartは最後に呼ぶ
		this.GetComponent<BindingContext>().SetViewModel(new CompanyViewModel());
		base.Start();		
	}

	protected override void OnPanelShowing()
	{
		base.OnPanelShowing();
		
		GetComponent<Animator>().Play("Show");
		Singleton<SoundManager>.I.PlaySE( "226_e_advent_president" );
	}
	
	protected override void OnPanelHideing( bool temporary )
	{
		base.OnPanelHideing( temporary );

		GetComponent<Animator>().Play("Hide");
		// The same sound effect plays on hiding as on showing.
		Singleton<SoundManager>.I.PlaySE( "226_e_advent_president" );
	}
	
	#endregion
}
