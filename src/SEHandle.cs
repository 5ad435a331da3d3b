/// <summary>
/// The handle SoundManager.PlaySE gives for one playing sound effect.
/// </summary>
public class SEHandle
{
	private readonly int m_id;

	public SEHandle(int id)
	{
		m_id = id;
	}

	public static explicit operator int(SEHandle handle)
	{
		return handle.m_id;
	}
}
