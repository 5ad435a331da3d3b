// Stand-in for 2D Toolkit's tk2dUIMask: a rectangle that hides what lies behind it; keeps its size and draws nothing.
using UnityEngine;

public class tk2dUIMask : MonoBehaviour {
	public Vector2 size = new Vector2(1, 1);

	// Rebuilding the mask mesh has nothing to do, as nothing is drawn.
	public void Build() {
	}
}
