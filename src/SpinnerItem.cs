using UnityEngine;

/// <summary>
/// An entry of a Spinner, at its index.
/// </summary>
public class SpinnerItem : MonoBehaviour
{
	[SerializeField]
	private int m_index;

	public int index
	{
		get { return m_index; }
		set { m_index = value; }
	}
}
