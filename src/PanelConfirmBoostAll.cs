using System.Linq;
using UnityEngine;
using President;
using President.Grid;
using President.Models;
using President.Views;

/// <summary>
/// 全ての商業施設のコインをゴールドで一度に受け取る確認画面。受け取れるコインと必要なゴールドを
/// 表示し、その内容を boostAllAction に持つ
/// </summary>
[UnselectGrid]
public class PanelConfirmBoostAll : PanelGeneralConfirm
{
	[SerializeField] TextMesh m_coinText;
	[SerializeField] TextMesh m_goldText;

	/// <summary>
	/// The boost for the own finished coin buildings: each gives one full cycle of coins for the
	/// gold that skipping its cycle costs.
	/// </summary>
	public BoostAllCoinAction boostAllAction { get; private set; }

	protected override void OnPanelShowing()
	{
		base.OnPanelShowing();

		var user = SingletonBehaviour<GridFacade>.Instance.currentUser;
		var buildings = user.buildings.Own(user).Where(b => b.completed && b.IsCoinSupplier()).ToList();
		var coin = buildings.Sum(b => (int)b.GetIncreaseCoin());
		var gold = buildings.Sum(b => (int)PriceModel.TimeBoostGold(b.increaseTime).gold);
		boostAllAction = new BoostAllCoinAction(buildings, coin, gold);

		this.message = string.Format(GameString.GetString(Message.Common_msg.BUILDING_NOTICE_BOOST_ALL), coin, gold);
		if (m_coinText != null) m_coinText.SetText(coin.ToString());
		if (m_goldText != null) m_goldText.SetText(gold.ToString());
	}
}
