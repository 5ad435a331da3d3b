/// <summary>
/// A closed range of whole numbers, both ends included.
/// </summary>
public struct Range
{
	readonly int m_min;
	readonly int m_max;

	public Range(int min, int max)
	{
		m_min = min;
		m_max = max;
	}

	public bool Contains(int value)
	{
		return m_min <= value && value <= m_max;
	}
}
