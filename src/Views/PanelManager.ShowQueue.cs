using System;
using System.Collections;
using System.Linq;
using UnityEngine;

namespace President.Views
{
	public partial class PanelManager
	{
		/// <summary>
		/// Takes a new panel in: runs the initializer on it and the panel attributes
		/// of its class, and puts it in the show queue, in front of the panels already shown. While
		/// it is up, the grid input and the HUD are locked (unless its class says otherwise) and the
		/// panel behind it goes back, locked. A class whose attributes refuse it for now (not ready)
		/// waits before it is queued.
		/// </summary>
		public T ShowPanel<T>(T p, Action<T> initializer) where T : Panel
		{
			// The panel stays active: callers set it up (and start its coroutines) as soon as it is
			// returned, before its turn in the show queue comes.
			if (initializer != null)
			{
				initializer(p);
			}

			var attributes = p.GetType().GetCustomAttributes(typeof(PanelAttribute), true).Cast<PanelAttribute>().ToArray();
			foreach (var attribute in attributes)
			{
				attribute.Apply(p);
			}

			if (attributes.All(x => x.canPresent))
			{
				Enqueue(p);
			}
			else
			{
				StartCoroutine(EnqueueWhenPresentable(p, attributes));
			}
			return p;
		}

		private IEnumerator EnqueueWhenPresentable(Panel p, PanelAttribute[] attributes)
		{
			while (p && p.isAvailable && !attributes.All(x => x.canPresent))
			{
				yield return null;
			}

			if (!p) yield break;
			if (!p.isAvailable)
			{
				Destroy(p.gameObject);
				yield break;
			}
			Enqueue(p);
		}

		private void Enqueue(Panel p)
		{
			p.CloseAction += HandleClosePanel;
			p.StartCloseAction += HandleStartClosePanel;

			if (p.GetType().GetAttribute<DontLockGridInputAttribute>() == null && SingletonBehaviour<President.Grid.GridInput>.Instance != null)
				p.LockerController().Lock(SingletonBehaviour<President.Grid.GridInput>.Instance);

			if (GameUI.Instance != null && p.GetType().GetAttribute<DontLockGameUIAttribute>() == null)
				p.LockerController().Lock(GameUI.Instance.visibilityLocker);

			SingletonBehaviour<GUIEventQueue>.Instance.SetFilter(permissionLevel, "default");

			if (p.GetType().GetAttribute<HideOthersAttribute>() != null)
			{
				HideOthers(p);
			}
			else if (m_showingPanels.First != null)
			{
				var behind = m_showingPanels.First.Value;
				behind.Lock();
				GoBack(behind);
			}

			m_showingPanels.AddFirst(p);
			OnPanelShow.SafeInvoke(p);
			m_showQueue.Enqueue(p);
		}
	}
}
