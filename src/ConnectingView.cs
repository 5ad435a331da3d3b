using UnityEngine;
using President;

/// <summary>
/// The "connecting" indicator: Apply sets how visible it is, from 0 (hidden) to 1.
/// </summary>
public class ConnectingView : SingletonBehaviour<ConnectingView>
{
	[SerializeField]
	private GameObject m_root;

	public void Apply(float visibility)
	{
		var root = m_root != null ? m_root : gameObject;
		if (root != gameObject) root.SetActiveWeak(visibility > 0f);

		foreach (var sprite in root.GetComponentsInChildren<tk2dBaseSprite>(true))
		{
			var c = sprite.color;
			c.a = visibility;
			sprite.color = c;
		}
		foreach (var text in root.GetComponentsInChildren<tk2dTextMesh>(true))
		{
			var c = text.color;
			c.a = visibility;
			text.color = c;
		}
	}
}
