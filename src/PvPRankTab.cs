/*
 * Fills one row of the in-battle ranking with a player's name, name color, population and rank,
 * and hides the row when it is given no player.
 */
using UnityEngine;
using President;
using President.Models;

/// <summary>
/// 対戦中の順位表の一人分。プレイヤーの色と名前、人口を出す
/// </summary>
public class PvPRankTab : MonoBehaviour
{
	/// <summary>
	/// The player colors, in the order of UserModel.colorType.
	/// </summary>
	public enum ColorType
	{
		YELLOW,
		RED,
		BLUE,
		GREEN,
	}

	[SerializeField] tk2dTextMesh m_nameText;
	[SerializeField] tk2dTextMesh m_peopleNumber;
	[SerializeField] tk2dTextMesh m_rankText;

	public UserModel user { get; private set; }

	/// <summary>
	/// Casts colorType straight to the enum, so 0 is YELLOW and 3 is GREEN. Reading this before
	/// Setup, or after Setup was given null, throws, and so does GetNameColor.
	/// </summary>
	public ColorType color { get { return (ColorType)user.colorType; } }

	public tk2dTextMesh PeopleNumber { get { return m_peopleNumber; } }

	public void Setup(UserModel user, int rank)
	{
		this.user = user;
		gameObject.SetActive(user != null);
		if (user == null) return;

		if (m_nameText != null) {
			m_nameText.SetText(user.name);
			m_nameText.color = GetNameColor();
		}
		// The population is grouped by thousands, using the current culture's separator, for
		// example 12,345.
		if (m_peopleNumber != null) m_peopleNumber.SetText(user.population.currentPeople.ToString("#,0"));
		if (m_rankText != null) m_rankText.SetText(rank.ToString());
	}

	/// <summary>
	/// The player's name color.
	/// </summary>
	public Color GetNameColor()
	{
		return user.nameColor.color;
	}
}
