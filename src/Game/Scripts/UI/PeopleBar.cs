using President.Models.Defs;
using UnityEngine;

namespace Game.Scripts.UI {
	/// <summary>
	/// The HUD's population gauge: how far the population has come from the player level's
	/// people toward the next level's.
	/// </summary>
	public class PeopleBar : MonoBehaviour {
		[SerializeField]
		protected ProgressBar m_progressBar;

		private int m_level;

		public void Initialize(int level, int currentPeople)
		{
			m_level = level;
			UpdatePopulation(currentPeople);
		}

		public void UpdatePopulation(int currentPeople)
		{
			var level = LevelDef.GetByValue(m_level);
			var next = level != null ? level.GetNextLevel() : null;
			int from = level != null ? level.people : 0;
			// At the last level the gauge stays full.
			int to = next != null ? next.people : from;
			if (m_progressBar == null) return;
			m_progressBar.Total = to - from;
			m_progressBar.Current = to > from ? Mathf.Clamp(currentPeople - from, 0, to - from) : 0;
			m_progressBar.UpdateProgress();
		}
	}
}
