using UnityEngine;

/// <summary>
/// Colours every sprite under this object.
/// </summary>
public class ColorUpdate : MonoBehaviour
{
	public void SetColor(Color color)
	{
		foreach (var sprite in GetComponentsInChildren<tk2dBaseSprite>(true))
		{
			sprite.color = color;
		}
	}
}
