using UnityEngine;
using President;
using President.Views;

/// <summary>
/// Lock handling of a panel: a panel takes no input while its own locker or the global panel
/// lock is held.
/// </summary>
public abstract class PanelBase : MonoBehaviour, ILockable
{
	private readonly Locker m_locker = new Locker();

	/// <summary>
	/// Held while a request runs (WithNetwork): every panel then ignores input.
	/// </summary>
	public static Locker GlobalLock
	{
		get { return SingletonBehaviour<PanelManager>.Instance.GlobalLock; }
	}

	public Locker locker
	{
		get { return m_locker; }
	}

	public bool isInputLocked
	{
		get
		{
			var panels = SingletonBehaviour<PanelManager>.Instance;
			return m_locker.isLocked || (panels != null && panels.GlobalLock.isLocked);
		}
	}

	public void Lock()
	{
		m_locker.Lock();
	}

	public void Unlock()
	{
		m_locker.Unlock();
	}

	public bool TryUnlock()
	{
		return m_locker.TryUnlock();
	}
}
