using UnityEngine;

namespace President.Grid.BuildingHandlers
{
	/// <summary>
	/// The arrows around a building the player is moving, telling that it can be dragged.
	/// </summary>
	public class MoveArrowViewController : MonoBehaviour
	{
		[SerializeField] private GameObject m_arrows;

		public void Show()
		{
			if (m_arrows != null) m_arrows.SetActive(true);
		}

		public void Close()
		{
			if (m_arrows != null) m_arrows.SetActive(false);
		}
	}
}
