/*
 * Helpers for lists of LockerController, where each list entry holds one lock taken through the
 * list, plus one LockerController per panel. Locks and unlocks on the same locker pair up in
 * last-in, first-out order.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace President
{
	public static class LockerControllerExtensions
	{
		/// <summary>
		/// Weak keys: an entry lives as long as its panel, and the table keeps no panel alive.
		/// </summary>
		private static readonly ConditionalWeakTable<Panel, LockerController> s_panelControllers = new ConditionalWeakTable<Panel, LockerController>();

		/// <summary>
		/// The locks PanelManager takes for a panel while it is shown.
		/// </summary>
		public static LockerController LockerController(this Panel panel)
		{
			// Created on the first call for a panel; later calls return the same one.
			return s_panelControllers.GetOrCreateValue(panel);
		}

		public static void Lock(this List<LockerController> controllers, Locker locker)
		{
			// Each lock gets its own controller, so locking the same locker twice adds two
			// entries.
			var controller = new LockerController();
			controller.Lock(locker);
			controllers.Add(controller);
		}

		public static void Lock(this List<LockerController> controllers, ILockable lockable)
		{
			controllers.Lock(lockable.locker);
		}

		/// <summary>
		/// Releases the latest lock taken on the locker through the list.
		/// </summary>
		public static void Unlock(this List<LockerController> controllers, Locker locker)
		{
			// Searches from the end and stops at the first controller that released the locker; if
			// no controller holds it, nothing changes.
			for (int i = controllers.Count - 1; i >= 0; i--)
			{
				if (controllers[i].Unlock(locker))
				{
					// A controller left empty is dropped from the list.
					if (controllers[i].isEmpty) controllers.RemoveAt(i);
					return;
				}
			}
		}

		public static void Unlock(this List<LockerController> controllers, ILockable lockable)
		{
			controllers.Unlock(lockable.locker);
		}

		public static void UnlockAll(this List<LockerController> controllers)
		{
			// Releases the newest locks first, then empties the list.
			for (int i = controllers.Count - 1; i >= 0; i--)
			{
				controllers[i].UnlockAll();
			}
			controllers.Clear();
		}
	}
}
