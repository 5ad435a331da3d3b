using UnityEngine;
using President.Grid;

namespace President
{
	/// <summary>
	/// A mob of the crowd of the draw scene; it appears when the prize comes out.
	/// </summary>
	public class GachaRoadMob : MonoBehaviour
	{
		public void Disp()
		{
			GetComponent<Mob>().Show();
		}
	}
}
