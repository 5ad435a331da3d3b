using UnityEngine;

namespace President
{
	/// <summary>A piece of garbage thrown to the trash box on the screen; its mesh shows the garbage's picture.</summary>
	public class ThrowGarbage : MonoBehaviour
	{
	}
}
