using System.Collections;
using President.Models.Defs;
using President.Views;

namespace President.App
{
	public partial class RebootManager
	{
		/// <summary>
		/// After a resume: a pause longer than maximumPauseDuration, or a clock gone back more than
		/// reversePauseDuration, restarts the game (unless a panel forbids it, as a purchase does);
		/// otherwise the UI hidden at the pause comes back.
		/// </summary>
		IEnumerator Adjust()
		{
			// The clock is read on the first frame after the resume.
			yield return null;

			var constants = ConstantsDef.Instance;
			var elapsed = TimeProvider.authorizedProvider.GetTime() - m_lastTime;
			var tooLong = elapsed > constants.maximumPauseDuration || -elapsed > constants.reversePauseDuration;

			if (tooLong && !SingletonBehaviour<PanelManager>.Instance.isDontRebootable)
			{
				Reboot();
				yield break;
			}

			m_locks.UnlockAll();
		}
	}
}
