using System;
using UnityEngine;
using President.Views;

/// <summary>
/// 攻撃中に街の持ち主が戻ってきた演出。演出が終わると OnAnimationEnd を送る
/// </summary>
[UnselectGrid]
public class PanelAttackOwnerLogin : Panel
{
	/// <summary>
	/// Length of the cut-in when no animation event ends it first.
	/// </summary>
	[SerializeField] float m_duration = 3f;

	bool m_ended;

	public event Action OnAnimationEnd = () => { };

	protected override void OnPanelShowing()
	{
		base.OnPanelShowing();
		m_ended = false;
		StartCoroutine(EndAfter(m_duration));
	}

	System.Collections.IEnumerator EndAfter(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		AnimationEnd();
	}

	/// <summary>
	/// Also called by the cut-in animation's last event.
	/// </summary>
	void AnimationEnd()
	{
		if (m_ended) return;
		m_ended = true;
		OnAnimationEnd();
	}
}
