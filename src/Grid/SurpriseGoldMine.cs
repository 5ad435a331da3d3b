using President.Models;
using UnityEngine;

namespace President.Grid
{
	/// <summary>
	/// The gold mine a surprise raises in the city. While it is in the scene it is the session's
	/// surprise object: it stands on the cell the surprise names, the players' taps dig it, and it
	/// goes away once the surprise has no digs left.
	/// </summary>
	public class SurpriseGoldMine : MonoBehaviour
	{
		void Start()
		{
			var session = Session.current;
			session.surpriseObject = this;
			transform.position = GridFacade.GridToWorld(GetPosition(session.surprise.position));
		}

		void OnDestroy()
		{
			if (Session.current != null && Session.current.surpriseObject == this)
			{
				Session.current.surpriseObject = null;
			}
		}

		/// <summary>
		/// The cell a surprise position names: the position counts the cells of the city's field
		/// row by row from its lower corner.
		/// </summary>
		public Vector3 GetPosition(int position)
		{
			var area = SingletonBehaviour<GridFacade>.Instance.currentUser.area;
			var field = area.def != null ? area.def.maxSize : area.range;
			return new Vector3(field.minX + position % field.width, field.minY + position / field.width, 0);
		}

		/// <summary>
		/// The players have tapped the mine totalCount times in all.
		/// </summary>
		public void OnAction(int userId, int totalCount)
		{
			var surprise = Session.current.surprise;
			surprise.OnAction(totalCount);
			if (surprise.maxCount - surprise.totalCount <= 0)
			{
				Destroy(gameObject);
			}
		}
	}
}
