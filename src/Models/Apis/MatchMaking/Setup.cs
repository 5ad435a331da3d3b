/*
 * Sends the tournament id and a deck to fetch the string that should be relayed across regions.
 */
using System;
using President.Networking;

namespace President.Models.Apis.MatchMaking
{
	[EntryPoint("/user-matchings/setup", "マルチリージョンに中継すべき情報を取得する")]
	public class Setup : Api<String>
	{
		public Setup(TournamentModel model, Deck deck)
		{
			m_tournamentId = model.id;
			m_deck = deck;
		}

		[PostParam("multiId", "トーナメント")]
		protected int m_tournamentId;

		[PostParam("deck", "デッキ")]
		protected Deck m_deck;
	}
}
