/*
 * Three steps that disable and re-enable colliders inside a named panel. A static list in
 * PanelUIColliderManager records which colliders were switched off. The name "GameUI" selects the
 * game UI singleton; any other name goes to the panel manager. When no panel is found, the lock
 * steps do nothing.
 */
namespace President.Tutorial.Defs
{
	using System.Collections.Generic;
	using System.Linq;
	using President.Views;

	[Describe("UI/パネル内の特定のUIを押せないようにする")]
	[SubClass(TutorialInstructionType.LOCK_PANEL_UI_SINGLE)]
	public class LockPanelUISingle : TutorialInstruction
	{
		[SerializableField("panel")]
		private string m_panelName;

		[SerializableField("target")]
		private string m_target;

		public override void Execute(TutorialController controller)
		{
			Panel panel = null;
			if(m_panelName == "GameUI")
				panel = GameUI.Instance;
			else
				panel = PanelManager.Instance.GetPanel(m_panelName);

			if(panel != null)
			{
				foreach(var ui in panel.GetComponentsInChildren<UnityEngine.Collider>())
				{
					// Prefix match: a target of "btn" also catches colliders named "btnInfo" or
					// "btn2".
					if(ui.name.StartsWith(m_target))
					{
						PanelUIColliderManager.AddLockUI(ui);
						ui.enabled = false;
					}
				}
			}
		}
	}


	[SubClass(TutorialInstructionType.LOCK_PANEL_UI)]
	[Describe("UI/パネル内の特定のUI以外全て押せないようにする")]
	public class LockPanelUI : TutorialInstruction
	{
		[SerializableField("panel")]
		private string m_panelName;

		[SerializableField("target")]
		private string m_target;

		public override void Execute(TutorialController controller)
		{
			Panel panel = null;
			if(m_panelName == "GameUI")
				panel = GameUI.Instance;
			else
				panel = PanelManager.Instance.GetPanel(m_panelName);

			// Split does not trim spaces, so "a, b" yields " b", which never matches a collider
			// named b.
			var lockUIList = new List<string>(m_target.Split(',')); 

			if(panel != null)
			{
				foreach(var ui in panel.GetComponentsInChildren<UnityEngine.Collider>())
				{
					// Only colliders enabled before this step are recorded, so ones already off
					// stay off after unlocking. Every other collider is then enabled only if its
					// name exactly equals a list entry.
					if(ui.enabled)
						PanelUIColliderManager.AddLockUI(ui);
					ui.enabled = lockUIList.Any(x => x == ui.name);
				}
			}
		}
	}

	[Describe("UI/パネル内のUIすべて押せるようにする")]
	[SubClass(TutorialInstructionType.UNLOCK_PANEL_UI)]
	public class UnLockPanelUI : TutorialInstruction
	{
		[SerializableField("panel")]
		private string m_panelName;

		public override void Execute(TutorialController controller)
		{
			Panel panel = null;
			if(m_panelName == "GameUI")
				panel = GameUI.Instance;
			else
				panel = PanelManager.Instance.GetPanel(m_panelName);

			if(panel != null)
			{
				// Walks the shared list rather than the named panel, so colliders recorded from
				// any panel are re-enabled. The null check skips colliders destroyed since they
				// were recorded.
				foreach(var ui in PanelUIColliderManager.GetLockUIList())
				{
					if(ui != null)
						ui.enabled = true;
				}
			}

			// The list is cleared even when the panel is not found, which drops the record of
			// those colliders.
			PanelUIColliderManager.Reset();
		}
	}

	/// <summary>
	/// Static store shared by the lock and unlock steps. Entries accumulate across lock steps until
	/// Reset, and duplicates are possible.
	/// </summary>
	public class PanelUIColliderManager
	{
		private static List<UnityEngine.Collider> UIList = new List<UnityEngine.Collider>();
		
		public static void Reset()
		{
			UIList.Clear();
		}

		public static void AddLockUI(UnityEngine.Collider ui)
		{
			UIList.Add(ui);
		}

		public static List<UnityEngine.Collider> GetLockUIList()
		{
			return UIList;
		}
	}
}
