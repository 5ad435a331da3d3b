using UnityEngine;
using President.Models;

namespace President
{
	public class AssetHolderAutoRelease : MonoBehaviour
	{
		private AssetHolder m_holder;

		public void Set(AssetHolder holder)
		{
			m_holder = holder;
			holder.Acquire("autorelease");
		}

		void OnDestroy()
		{
			m_holder.Release("autorelease");
		}
	}
}
