using UnityEngine;

/// <summary>
/// The camera that fills the screen behind every other camera, so the margins left by cameras
/// limited to the game's aspect (AspectLimitter) show as bars.
/// </summary>
public class LetterBox : MonoBehaviour
{
	private void Awake()
	{
		var letterBox = GetComponent<Camera>();
		if (letterBox == null) return;

		letterBox.rect = new Rect(0f, 0f, 1f, 1f);
		var lowest = letterBox.depth;
		foreach (var other in FindObjectsOfType<Camera>())
		{
			if (other != letterBox && other.depth <= lowest) lowest = other.depth - 1f;
		}
		letterBox.depth = lowest;
	}
}
