using System;
using President;

/// <summary>
/// Decides whether the HUD elements of one behaviour show: they show while the HUD may show and
/// this controller is not locked, or whenever it is force-unlocked. Process applies a change only.
/// </summary>
public class VisibilityController : ILockable
{
	private readonly GameUIElement.Behaviour m_behaviour;
	private readonly Locker m_locker = new Locker();
	private bool? m_visible;

	public VisibilityController(GameUIElement.Behaviour behaviour)
	{
		m_behaviour = behaviour;
	}

	public GameUIElement.Behaviour behaviour
	{
		get { return m_behaviour; }
	}

	public Locker locker
	{
		get { return m_locker; }
	}

	public bool forceUnlocked { get; set; }

	public void Process(bool show, Action<bool> apply)
	{
		var visible = forceUnlocked || (show && !m_locker.isLocked);
		if (m_visible == visible) return;

		m_visible = visible;
		apply(visible);
	}
}
