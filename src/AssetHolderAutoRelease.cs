/*
 * Keeps an AssetHolder acquired for as long as this object lives and runs trigger callbacks once,
 * on Trigger or at destruction.
 */
using System;
using UnityEngine;
using President.Models;

namespace President
{
	public class AssetHolderAutoRelease : MonoBehaviour
	{
		private AssetHolder m_holder;
		private Action<GameObject> m_onTrigger;

		public void Set(AssetHolder holder)
		{
			m_holder = holder;
			holder.Acquire("autorelease");
		}

		/// <summary>
		/// callback runs once, with this object, when the effect triggers or is destroyed.
		/// </summary>
		public void AddTriggerCallback(Action<GameObject> callback)
		{
			m_onTrigger += callback;
		}

		/// <summary>
		/// Called by the effect's animation event when it has played out.
		/// </summary>
		public void Trigger()
		{
			var callback = m_onTrigger;
			// Cleared before invoking, so a Trigger followed by OnDestroy doesn't run the
			// callbacks twice.
			m_onTrigger = null;
			callback.SafeInvoke(gameObject);
		}

		void OnDestroy()
		{
			Trigger();
			// Balances the Acquire made in Set under the same tag.
			m_holder.Release("autorelease");
		}
	}
}
