using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// The events of the game (shop and capture events) with their periods. Read from a list of
	/// them.
	/// </summary>
	public class Events : ModelList<EventModel>
	{
		/// <summary>
		/// The events running now that this application can show.
		/// </summary>
		public IEnumerable<EventModel> GetCurrentEvents()
		{
			var now = TimeProvider.time;
			return m_items.Where(x => x.startAt <= now && now < x.endAt && VersionContext.IsApplicationCompatibleWith(x.compatibleVersion)).ToList();
		}

		/// <summary>
		/// A building of the kind was completed.
		/// </summary>
		public void CompleteBuilding(BuildingDef def)
		{
			if (def == null) return;
			Trigger(def.defaultParam);
		}

		/// <summary>
		/// A building was promoted to the parameter.
		/// </summary>
		public void PromoteBuilding(BuildingParameterDef param)
		{
			Trigger(param);
		}

		/// <summary>
		/// A trigger building of a running capture event opens its captures again.
		/// </summary>
		void Trigger(BuildingParameterDef param)
		{
			if (param == null) return;
			foreach (var capture in GetCurrentEvents().OfType<CaptureEventModel>())
			{
				if (capture.triggerBuildingParams != null && capture.isTrigger(param))
				{
					capture.capteredNum = 0;
				}
			}
		}
	}
}
