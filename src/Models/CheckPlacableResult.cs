/*
 * Describes the outcome of a placement or removal check, mostly through shared static instances,
 * while the public constructor lets callers build custom results. Three flags group failures by
 * cause so callers can react without comparing instances: collided, outOfArea and roadError.
 * Success is read from the stored flag rather than by reference, so a constructed result with
 * succeeded true also converts to true.
 */
using Message;

namespace President.Models
{
	/// <summary>
	/// Outcome of a placement or removal check. It converts to true only when the check passed, and
	/// GetMsg gives the text to show the player when it did not.
	/// </summary>
	public class CheckPlacableResult
	{
		/// <summary>
		/// The message id of Succeeded is never looked up, because GetMsg returns empty for a
		/// success that has no custom message.
		/// </summary>
		public static readonly CheckPlacableResult Succeeded = new CheckPlacableResult(true, false, false, false, default(Common_msg), null);
		public static readonly CheckPlacableResult FailedByCollision = new CheckPlacableResult(false, true, false, false, Common_msg.BUILDING_ERROR_FAILED_BY_COLLISION, null);
		public static readonly CheckPlacableResult FailedByBuildableRange = new CheckPlacableResult(false, false, true, false, Common_msg.BUILDING_ERROR_FAILED_BY_BUILDABLE_RANGE, null);
		/// <summary>
		/// This sets outOfArea just like FailedByBuildableRange, so flag checks treat both the
		/// same; only the message tells them apart.
		/// </summary>
		public static readonly CheckPlacableResult FailedByInviolableArea = new CheckPlacableResult(false, false, true, false, Common_msg.BUILDING_ERROR_FAILED_BY_INVIOLABLE_AREA, null);
		/// <summary>
		/// All three road results set roadError, which covers layout, connectivity and roads from
		/// other players alike.
		/// </summary>
		public static readonly CheckPlacableResult FailedByRoads = new CheckPlacableResult(false, false, false, true, Common_msg.BUILDING_ERROR_FAILED_BY_ROADS, null);
		public static readonly CheckPlacableResult FailedByRoadsConnectivity = new CheckPlacableResult(false, false, false, true, Common_msg.BUILDING_ERROR_FAILED_BY_ROADS_CONNECTIVITY, null);
		public static readonly CheckPlacableResult FailedByRoadsFromOther = new CheckPlacableResult(false, false, false, true, Common_msg.BUILDING_ERROR_FAILED_BY_ROADS_FROM_OTHER, null);
		/// <summary>
		/// This result and the ones after it set no category flag, so only messageId tells them
		/// apart.
		/// </summary>
		public static readonly CheckPlacableResult FailedByRiver = new CheckPlacableResult(false, false, false, false, Common_msg.BUILDING_ERROR_FAILED_BY_RIVER, null);
		public static readonly CheckPlacableResult FailedByGround = new CheckPlacableResult(false, false, false, false, Common_msg.BUILDING_ERROR_FAILED_BY_GROUND, null);
		public static readonly CheckPlacableResult FailedByHouse = new CheckPlacableResult(false, false, false, false, Common_msg.BUILDING_ERROR_FAILED_BY_HOUSE, null);
		public static readonly CheckPlacableResult FailedByResources = new CheckPlacableResult(false, false, false, false, Common_msg.BUILDING_ERROR_FAILED_BY_RESOURCES, null);
		public static readonly CheckPlacableResult FailedByBuyableLimit = new CheckPlacableResult(false, false, false, false, Common_msg.BUILD_ERROR_FAILED_BY_BUYABLE_LIMIT, null);

		private readonly bool m_succeeded;
		private readonly bool m_collided;
		private readonly bool m_outOfArea;
		private readonly bool m_roadError;
		private readonly Common_msg m_messageId;
		private readonly string m_message;

		/// <summary>
		/// message, when given, is shown as it is; otherwise messageId is looked up.
		/// </summary>
		public CheckPlacableResult(bool succeeded, bool collided, bool outOfArea, bool roadError, Common_msg messageId, string message)
		{
			m_succeeded = succeeded;
			m_collided = collided;
			m_outOfArea = outOfArea;
			m_roadError = roadError;
			m_messageId = messageId;
			m_message = message;
		}

		public bool succeeded { get { return m_succeeded; } }

		/// <summary>The area overlaps another building.</summary>
		public bool collided { get { return m_collided; } }

		/// <summary>The area leaves the land the player may build on.</summary>
		public bool outOfArea { get { return m_outOfArea; } }

		/// <summary>The failure comes from the road rules.</summary>
		public bool roadError { get { return m_roadError; } }

		public Common_msg messageId { get { return m_messageId; } }

		public string GetMsg()
		{
			// A custom message is returned first, even on a success, so a passed check can still
			// carry text to show.
			if (m_message != null) return m_message;
			if (m_succeeded) return string.Empty;
			return GameString.GetString(m_messageId);
		}

		public static implicit operator bool(CheckPlacableResult result)
		{
			// A null result converts to false instead of throwing, so a missing check counts as a
			// failure.
			return result != null && result.m_succeeded;
		}

		public override string ToString()
		{
			// Failures print the enum name of the message id; any custom message text is left out.
			return m_succeeded ? "Succeeded" : m_messageId.ToString();
		}
	}
}
