/*
 * Plays the result podium in steps. SetModels puts each visitor on its podium, fills in names,
 * populations, rewards and ratings, and hides every part that animates. AppearLogo, Appear,
 * AppearReward and RemoveRewardAndAppearRate each play one step and call their callback when it
 * has finished. RemoveVisitors detaches the visitors from the podiums, and Cleanup disposes the
 * bound view model.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using President;
using President.Grid;
using President.Models;
using President.Models.Apis.MultiPlay;
using President.Views;

/// <summary>
/// 対戦結果の表彰台。ロゴ、順位ごとのプレイヤー、報酬、称号の変化の順に見せる
/// </summary>
[UnselectGrid]
public class PanelResultPodium : Panel
{
	[SerializeField] GameObject m_window = null;
	[SerializeField] GameObject m_titleLogo = null;
	/// <summary>
	/// Where the player of each rank stands, first place first.
	/// </summary>
	[SerializeField] Transform[] m_podiums = new Transform[0];
	/// <summary>
	/// Name and population labels, matched to the podiums by index.
	/// </summary>
	[SerializeField] PvPPodiumPlayerInfo[] m_playerInfos = new PvPPodiumPlayerInfo[0];
	[SerializeField] GameObject m_rewardRoot = null;
	[SerializeField] PvPReward[] m_rewards = new PvPReward[0];
	[SerializeField] PvPResultRatingInfo m_rateRoot = null;
	/// <summary>
	/// Once a visitor model stands on a podium, its scale is multiplied by this factor.
	/// </summary>
	[SerializeField] float m_visitorModelScale = 2.0f;

	/// <summary>
	/// Holds the visitors handed to SetModels, so that RemoveVisitors can detach them later.
	/// </summary>
	Visitor[] m_visitors = new Visitor[0];

	public GameObject window { get { return m_window; } }

	/// <summary>
	/// Visitors follow the order of finish.ranks.
	/// </summary>
	public void SetModels(FinishModel finish, Visitor[] visitors)
	{
		m_visitors = visitors;

		for (int i = 0; i < m_podiums.Length; i++) {
			// A podium is shown only when both a visitor and a rank exist for its index. With 3
			// podiums, 2 visitors and 2 ranks, podium 2 stays hidden, and Appear skips it as well.
			var shown = i < visitors.Length && i < finish.ranks.Count;
			m_podiums[i].gameObject.SetActive(shown);
			if (!shown) continue;

			var t = visitors[i].transform;
			// The visitor becomes a child of the podium, so the podium's zero height set below
			// flattens the visitor too, until Appear grows both together.
			t.parent = m_podiums[i];
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one * m_visitorModelScale;
			visitors[i].gameObject.SetLayerRecursively(gameObject.layer);
			visitors[i].gameObject.SetActive(true);

			// There may be fewer info slots than podiums; a podium beyond them gets no name or
			// population.
			if (i < m_playerInfos.Length) {
				m_playerInfos[i].NameText.SetText(finish.ranks[i].name);
				m_playerInfos[i].PeopleNum.SetText(finish.ranks[i].people.ToString("#,0"));
			}
			// The podium rises with the players later.
			m_podiums[i].localScale = new Vector3(1f, 0f, 1f);
		}

		// A null reward list is treated as empty, so every reward slot is hidden.
		var rewards = finish.rewards ?? new System.Collections.Generic.List<Reward>();
		for (int i = 0; i < m_rewards.Length; i++) {
			m_rewards[i].gameObject.SetActive(i < rewards.Count);
			if (i < rewards.Count) m_rewards[i].Setup(rewards[i], 0);
		}
		// The rewards and the rating stay hidden until AppearReward and RemoveRewardAndAppearRate
		// show them.
		if (m_rewardRoot != null) m_rewardRoot.SetActive(false);

		if (m_rateRoot != null) {
			m_rateRoot.Setup(finish.beforeRate, finish.afterRate);
			m_rateRoot.gameObject.SetActive(false);
		}
		// The logo starts at zero scale so that AppearLogo can grow it.
		if (m_titleLogo != null) m_titleLogo.transform.localScale = Vector3.zero;
	}

	public void AppearLogo(Action onComplete)
	{
		// Without a logo the callback runs at once, so the sequence still moves on.
		if (m_titleLogo == null) {
			onComplete();
			return;
		}
		iTween.ScaleTo(m_titleLogo, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
		// This wait matches the 0.5 s length of the scale tween.
		StartCoroutine(CallAfter(0.5f, onComplete));
	}

	/// <summary>
	/// The podiums rise from the lowest rank to the first.
	/// </summary>
	public void Appear(Action onComplete)
	{
		StartCoroutine(_Appear(onComplete));
	}

	IEnumerator _Appear(Action onComplete)
	{
		// Counting down raises the last place first, and hidden podiums add no delay. With three
		// podiums shown, their tweens start at 0, 0.3 and 0.6 s, and after the final 0.3 s wait
		// plus 0.4 s the callback runs at about 1.3 s, once the first-place tween has ended at 1.0
		// s.
		for (int i = m_podiums.Length - 1; i >= 0; i--) {
			if (!m_podiums[i].gameObject.activeSelf) continue;
			iTween.ScaleTo(m_podiums[i].gameObject, iTween.Hash("scale", Vector3.one, "time", 0.4f, "easetype", iTween.EaseType.easeOutBack));
			SoundManager.Instance.PlaySE("118_e_pvp_result_mob", -1f, 0f, false);
			yield return new WaitForSeconds(0.3f);
		}
		yield return new WaitForSeconds(0.4f);
		onComplete();
	}

	public void AppearReward(Action onComplete)
	{
		if (m_rewardRoot != null) {
			m_rewardRoot.SetActive(true);
			// The root is reset to zero scale, so it grows in even if it was left at full size
			// before.
			m_rewardRoot.transform.localScale = Vector3.zero;
			iTween.ScaleTo(m_rewardRoot, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
		}
		// The callback still runs after 0.5 s when there is no reward root.
		StartCoroutine(CallAfter(0.5f, onComplete));
	}

	/// <summary>
	/// The rewards give way to the rating change; the callback runs when the rating has played.
	/// </summary>
	public void RemoveRewardAndAppearRate(Action onComplete)
	{
		if (m_rewardRoot != null) m_rewardRoot.SetActive(false);
		// Without a rating view the callback runs at once; otherwise PvPResultRatingInfo.Play
		// calls it when its own wait is over.
		if (m_rateRoot == null) {
			onComplete();
			return;
		}
		m_rateRoot.gameObject.SetActive(true);
		m_rateRoot.Play(onComplete);
	}

	/// <summary>
	/// Takes the players off the podium, so they live on after the panel.
	/// </summary>
	public void RemoveVisitors()
	{
		// Null entries are skipped, and clearing the array afterwards means a second call does
		// nothing.
		foreach (var v in m_visitors.Where(v => v != null)) {
			v.transform.parent = null;
		}
		m_visitors = new Visitor[0];
	}

	/// <summary>
	/// Disposes the bound view model.
	/// </summary>
	public void Cleanup()
	{
		var bindingContext = GetComponent<President.Binders.BindingContext>();
		// Does nothing when there is no binding context or when its view model is of another type.
		if (bindingContext == null) return;
		var viewModel = bindingContext.viewModel as President.ViewModels.ResultPodiumViewModel;
		if (viewModel != null) viewModel.Dispose();
	}

	/// <summary>
	/// onComplete is called without a null check, so callers must pass one.
	/// </summary>
	IEnumerator CallAfter(float seconds, Action onComplete)
	{
		yield return new WaitForSeconds(seconds);
		onComplete();
	}
}
