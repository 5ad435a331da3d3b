/*
 * Stores a new highest population on the user's area. Preparation locks the user; execution writes
 * the people count to area.lastPeople, emits UPDATE_PEOPLE and then unlocks.
 */
using UnityEngine;
using Stopwatch = System.Diagnostics.Stopwatch;
using President.Models;
using President.Models.Defs;
using President.Grid;

namespace President.Models
{
	[PresidentAction( ActionType.User_updateLastPeople, "マルチのトリガー用に過去最高人口を送るアクション" ), MultiPlayAction( false ), NotSequencial]
	public class UpdateLastPeopleAction : PresidentAction
	{
		[SerializableField( "people" )]
		protected int m_people;

		public UpdateLastPeopleAction()
		{
		}

		public UpdateLastPeopleAction( int people )
		{
			m_people = people;
		}

		public override bool PrepareImpl( UserModel user )
		{
			// The lock taken here is released only at the end of ExecuteImpl, so preparation and
			// execution have to run as a pair.
			this.Lock( user );
			return true;
		}

		public override bool ExecuteImpl( UserModel user )
		{
			user.area.lastPeople = m_people;
			user.Emit( UserModel.EventType.UPDATE_PEOPLE );
			this.Unlock( user );
			return true;
		}
	}
}
