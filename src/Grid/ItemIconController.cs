using UnityEngine;

namespace President.Grid
{
	/// <summary>The item balloon over a building; its animator shows whether the item can be collected.</summary>
	public class ItemIconController : MonoBehaviour
	{
		[SerializeField] private Animator m_anim;

		public Animator anim
		{
			get { return m_anim ?? (m_anim = GetComponentInChildren<Animator>()); }
		}
	}
}
