using UnityEngine;

namespace President.Grid
{
	/// <summary>
	/// Part of a building's prefab; a building made only to be shown (a staff skill's stand-in)
	/// removes it.
	/// </summary>
	public class AreaEffectAnimator : MonoBehaviour
	{
	}
}
