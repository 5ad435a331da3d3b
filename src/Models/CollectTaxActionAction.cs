/*
 * Tax-collection skill built on GetCoinTotalPeopleAction: the coin amount is the team's current
 * people count and the acting user is the only target user. Every other teammate receives a
 * CoinReservation for the same m_coin.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using President.Models;
using President.Grid;

namespace President.Models
{
	[MultiPlayAction(true)]
	[PresidentAction(ActionType.BuildingSkill_collectTax)]
	public class CollectTaxAction : GetCoinTotalPeopleAction
	{
		public CollectTaxAction()
			: base()
		{
		}

		public CollectTaxAction(BuildingModel building)
			: base(building)
		{
		}

		public override void AttachReservationImpl(UserModel user)
		{
			var team = user.GetTeam();

			// Teammates are fetched from the session by id and compared by reference, so only the
			// acting user's own instance is skipped.
			foreach(var u in team.users.Select(x => currentSession.RetrieveUser(x.id))) {
				if((object)u != (object)user) {
					AddReservation(new CoinReservation(u, m_coin));
				}
			}
		}

		protected override int GetCollectableCoin(UserModel user)
		{
			return TeamModel.GetCurrentPeople(user);
		}

		protected override IEnumerable<UserModel> GetTargetUsers(UserModel user)
		{
			yield return user;
		}
	}

	static class CollectTaxActionExtensions
	{
		public static CollectTaxAction CollectTax(this IHasUserExecutor user, BuildingModel building)
		{
			return user.Execute(new CollectTaxAction(building));
		}
	}
}
