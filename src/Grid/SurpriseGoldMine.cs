using President.Models;
using UnityEngine;

namespace President.Grid
{
	/// <summary>
	/// The gold mine a surprise raises in the city. While it is in the scene it is the session's
	/// surprise object: it stands on the cell the surprise names and the players' taps dig it. Dug
	/// out, its chest is tapped open for the surprise's rewards, and the mine goes away.
	/// </summary>
	public class SurpriseGoldMine : MonoBehaviour, ITapHandler
	{
		void Start()
		{
			var session = Session.current;
			session.surpriseObject = this;
			transform.position = GridFacade.GridToWorld(GetPosition(session.surprise.position));
		}

		void Update()
		{
			var session = Session.current;
			if (session == null || session.surprise == null || session.surprise.isOpened)
			{
				Destroy(gameObject);
			}
		}

		void OnDestroy()
		{
			if (Session.current != null && Session.current.surpriseObject == this)
			{
				Session.current.surpriseObject = null;
			}
		}

		bool ITapHandler.RespondTo()
		{
			var session = Session.current;
			return session != null && session.surprise != null && !session.surprise.isOpened;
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
		/// A tap digs once while digs are left; then it opens the chest. The player taps in the
		/// city of its owner.
		/// </summary>
		public void Tap()
		{
			var facade = SingletonBehaviour<GridFacade>.Instance;
			var surprise = Session.current.surprise;
			if (surprise.remainingCount > 0)
			{
				facade.loginUser.SurpriseObjectTapped(surprise.id, facade.currentUser.id, 1);
			}
			else if (surprise.isCompleted)
			{
				facade.loginUser.OnOpenSurprise(surprise.id, facade.currentUser.id);
			}
		}

		/// <summary>
		/// The players have tapped the mine totalCount times in all. A count below the one known is
		/// a tap the server has not counted yet. The tap that digs it out completes the surprise.
		/// </summary>
		public void OnAction(int userId, int totalCount)
		{
			var surprise = Session.current.surprise;
			if (totalCount < surprise.totalCount) return;
			surprise.OnAction(totalCount);
			if (surprise.maxCount - surprise.totalCount <= 0 && !surprise.isCompleted)
			{
				var facade = SingletonBehaviour<GridFacade>.Instance;
				facade.loginUser.OnCompleteSurprise(surprise.id, facade.currentUser.id);
			}
		}
	}
}
