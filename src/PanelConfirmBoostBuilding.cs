using System;
using UnityEngine;
using President;
using President.Grid;
using President.Models;
using President.Views;
using TimeProvider = President.TimeProvider;

/// <summary>
/// ゴールドで待ち時間を飛ばす確認画面。残り時間とその時点のゴールドを毎フレーム表示し、
/// チケットを持っていればチケットでの短縮も選べる
/// </summary>
[UnselectGrid]
public class PanelConfirmBoostBuilding : PanelGeneralConfirm
{
	[SerializeField] TextMesh m_timeText;
	[SerializeField] TextMesh m_goldText;
	[SerializeField] GameObject m_ticketButton;

	protected System.Action useTicketAction = delegate() { };

	Func<TimeSpan> m_remaining;

	public event Action OnUseTicket
	{
		add { this.useTicketAction += value; }
		remove { this.useTicketAction -= value; }
	}

	/// <summary>
	/// The wait the boost skips: promotion, construction or level-up, then production, item
	/// generation and coins, in the order the OK handlers boost them.
	/// </summary>
	public void SetBuildingData(Building building)
	{
		var m = building.buildingModel;
		if (m.toBePromoted) {
			Set(() => m.promotionTimeRemainings, Message.Common_msg.CONFIRM_BOOST_QUESTION_PROMOTE);
		} else if (!m.completed) {
			Set(() => m.buildingTimeRemainings, Message.Common_msg.CONFIRM_BOOST_QUESTION_COMPLETE);
		} else if (m.HasProductItem()) {
			Set(() => m.productItem.GetItem(0).time - (TimeProvider.time - m.productItem.GetStartedAt(m)).Mul(m.speedForProduce),
				Message.Common_msg.CONFIRM_BOOST_QUESTION_PRODUCT_ITEM);
		} else if (m.HasGenerateItem()) {
			Set(() => m.GetGenerateItem().time - m.timeElapsedForProduce, Message.Common_msg.CONFIRM_BOOST_QUESTION_GENERATE_ITEM);
		} else {
			Set(() => m.increaseTime - (TimeProvider.time - m.collectedAt), Message.Common_msg.CONFIRM_BOOST_QUESTION_COIN);
		}
	}

	/// <summary>
	/// The cool time of the building's active skill.
	/// </summary>
	public void SetSkillBuildingData(Building building)
	{
		var m = building.buildingModel;
		Set(() => m.activeSkillRemainings, Message.Common_msg.CONFIRM_BOOST_QUESTION_ACTIVE_SKILL);
	}

	/// <summary>
	/// A wait that ends at the given time. A null message keeps the generic question.
	/// </summary>
	public void SetDateTime(DateTime finishAt, string message)
	{
		m_remaining = () => finishAt - TimeProvider.time;
		this.message = message ?? GameString.GetString(Message.Common_msg.CONFIRM_BOOST);
		Refresh();
	}

	public void SetActibeTicketButton(bool active)
	{
		if (m_ticketButton != null) m_ticketButton.SetActive(active);
	}

	void Set(Func<TimeSpan> remaining, Message.Common_msg question)
	{
		m_remaining = remaining;
		this.message = GameString.GetString(question);
		Refresh();
	}

	protected void UseTicket()
	{
		this.callback(this.useTicketAction);
	}

	protected override void Update()
	{
		base.Update();
		Refresh();
	}

	void Refresh()
	{
		if (m_remaining == null) return;

		var remaining = m_remaining();
		if (remaining < TimeSpan.Zero) remaining = TimeSpan.Zero;
		if (m_timeText != null) m_timeText.SetText(TimeFormatter.FormatTimeSpanForGameUI(remaining));
		if (m_goldText != null) m_goldText.SetText(((int)PriceModel.TimeBoostGold(remaining).gold).ToString());
	}
}
