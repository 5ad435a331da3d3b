using UnityEngine;

/// <summary>
/// 対戦中だけ出る画面の部品 (順位表)
/// </summary>
public class MultiUI : MonoBehaviour
{
	[SerializeField] PvPRankList m_pvpRankList;

	public PvPRankList PvPRankList { get { return m_pvpRankList; } }

	/// <summary>
	/// Called when a match is shown: the rank list starts from the match's players.
	/// </summary>
	public void Initialize()
	{
		gameObject.SetActive(true);
		if (m_pvpRankList != null) m_pvpRankList.Refresh();
	}
}
