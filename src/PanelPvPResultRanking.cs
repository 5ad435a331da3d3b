/*
 * PvP result ranking. Setup must run before Start: it stores the finish data and copies the
 * visitors in order into six slots. Start then binds each table row to its rank, visitor and a
 * flag marking the player's own row. Cleanup releases the tabs and disposes the bound
 * ResultViewModel.
 */
using President.Binders;
using President.Grid;
using President.Models.Apis.MultiPlay;
using President.ViewModels;
using UnityEngine;

/// <summary>
/// ランキング
/// </summary>
public class PanelPvPResultRanking : Panel
{
	FinishModel finish;
    [SerializeField]
	private Table table = default(Table);
	Visitor[]	visitors = new Visitor[6];
	PvPResultRankingTab[] tabs = new PvPResultRankingTab[6];

    public void Setup( FinishModel finish , Visitor[] visitors )
	{
		this.finish = finish;
		int idx = 0;
		foreach(var v in visitors)
		{
			this.visitors[idx] = v;
			++idx;
		}
	}

	/// <summary>
	/// Rows, finish.ranks and visitors are matched by index. The highlight flag is true only for
	/// the row at finish.rank - 1; for example, rank 1 marks row 0.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		if ( table != null )
		{

			var idx = 0;
			foreach( var go in table.List )
			{
				tabs[idx] = go.GetComponent<PvPResultRankingTab>();
				tabs[idx].Setup( this , (int)finish.rank-1 == (int)idx , finish.ranks[idx] , visitors[idx] );
				++idx;
			}
		}
	}

	/// <summary>
	/// Null tab slots are skipped, for rows never set up in Start. The view model is disposed only
	/// when a ResultViewModel is bound.
	/// </summary>
	public void Cleanup()
	{
		foreach( var tab in tabs )
		{
			if( tab == null )continue;

			tab.Cleanup();
		}
		var self = GetComponent<BindingContext>();
		if( self == null )return;
		var viewModel = self.viewModel as ResultViewModel;
		if( viewModel == null )return;
		viewModel.Dispose();
	}
}
