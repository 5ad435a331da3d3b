using UnityEngine;

/// <summary>
/// A bar filled to Current out of Total: UpdateProgress scales the bar along x (from its left end),
/// or shows the part left when inverse.
/// </summary>
public class ProgressBar : MonoBehaviour
{
	[SerializeField]
	private Transform m_bar;

	public double Total;
	public double Current;
	public bool inverse;

	public float rate
	{
		get
		{
			if (Total <= 0) return inverse ? 0f : 1f;
			var r = Mathf.Clamp01((float)(Current / Total));
			return inverse ? 1f - r : r;
		}
	}

	public void UpdateProgress()
	{
		var bar = m_bar != null ? m_bar : transform;
		var scale = bar.localScale;
		scale.x = rate;
		bar.localScale = scale;
	}
}
