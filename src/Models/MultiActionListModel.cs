/*
 * Extends an action list with a snapshot, taken by Build, of the coin and people of each user who
 * appears in the actions. In team multiplayer, it also records each involved team's current total
 * people.
 */
namespace President.Models {
	using UnityEngine;
	using System.Collections.Generic;
	using System.Linq;
	using President;
	using President.Models;
	using President.Models.Defs;

	public class MultiActionListModel : ActionListModel {
		[SerializableField("statuses")]
		protected List<Status> m_statuses;
		[SerializableField("teamStatuses")]
		protected List<TeamStatus> m_teamStatuses;

		public MultiActionListModel() 
		{
		}

		public MultiActionListModel(PresidentAction action) : base(action)
		{
		}

		public override void Build(Session session)
		{
			// The hash sets keep each user and team only once, however many actions they have.
			var userIds = new HashSet<int>();
			var teamIds = new HashSet<int>();
			//戦闘で発生した全ユーザを列挙
			foreach (var action in actions) {
				userIds.Add(action.userId);
				// Teams are collected only in team multiplayer. A user who has no team adds no team
				// entry but still gets a user status; a user who is not found gets neither.
				if (session.isTeamMulti) {
					var user = session.RetrieveUser(action.userId);
					if (user == null) continue;
					var team = user.GetTeam();
					if (team == null) continue;
					teamIds.Add(team.id);
				}
			}

			// Users the session cannot retrieve get no status, so m_statuses can have fewer
			// entries than userIds.
			m_statuses = userIds.Select(x => {
				var user = session.RetrieveUser(x);
				if (user == null) return null;
				return new Status(x, user.coin, user.area.people);
			}).Where(s => s != null).ToList(); ;

			// Team totals come from TeamModel.GetCurrentPeople, not from the collected users.
			// Outside team multiplayer, teamIds stays empty, so this list is empty too.
			m_teamStatuses = teamIds.Select(x => {
				return new TeamStatus(x, TeamModel.GetCurrentPeople(x));
			}).ToList();
		}

		public class Status {
			[SerializableField("userId")]
			public int userId;
			[SerializableField("coin")]
			protected XorLong m_coin;
			[SerializableField("people")]
			protected XorLong m_people;
			public Status()
			{
			}

			/// <summary>
			/// The values are copied at Build time, so later changes to the user do not update this
			/// status.
			/// </summary>
			public Status(int userId, long coin, long people)
			{
				this.userId = userId;
				m_coin = coin;
				m_people = people;
			}

			public long coin
			{
				get
				{
					return m_coin;
				}
			}

			public long people
			{
				get
				{
					return m_people;
				}
			}
		}

		public class TeamStatus {
			[SerializableField("teamId")]
			public int m_teamId;
			[SerializableField("totalPeople")]
			protected XorLong m_totalPeople;
			public TeamStatus() 
			{
			}

			public TeamStatus(int teamId, long totalPeople)
			{
				m_teamId = teamId;
				m_totalPeople = totalPeople;
			}

			public long totalPeople
			{
				get
				{
					return m_totalPeople;
				}
			}
		}
	}
}
