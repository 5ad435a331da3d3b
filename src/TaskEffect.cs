using UnityEngine;

namespace President
{
	/// <summary>Base of the effect objects a staff skill creates for each of its tasks (coins flying in and being counted).</summary>
	public abstract class TaskEffect : MonoBehaviour
	{
	}
}
