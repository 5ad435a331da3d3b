using System.Linq;
using UnityEngine;
using President.Models;

/// <summary>
/// 対戦中の順位表。人口の多い順にプレイヤーを並べる
/// </summary>
public class PvPRankList : MonoBehaviour
{
	[SerializeField] PvPRankTab[] m_tabs = new PvPRankTab[0];

	/// <summary>
	/// The tab showing the user, or null.
	/// </summary>
	public PvPRankTab SearchTab(UserModel user)
	{
		if (user == null) return null;
		return m_tabs.FirstOrDefault(t => t.user != null && t.user.id == user.id);
	}

	void Update()
	{
		Refresh();
	}

	/// <summary>
	/// Orders the players by people, the most first.
	/// </summary>
	public void Refresh()
	{
		if (Session.current == null || !Session.current.isMulti) return;

		var users = Session.current.allUsers.OrderByDescending(u => u.population.currentPeople).ToList();
		for (int i = 0; i < m_tabs.Length; i++) {
			m_tabs[i].Setup(i < users.Count ? users[i] : null, i + 1);
		}
	}
}
