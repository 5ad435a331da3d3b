/*
 * Presents one team's finished multiplayer stats next to its opponent. Raw values and points come
 * from the team's own model. Each ...Max property adds both teams' points, so own points over the
 * max is the team's share, e.g. 30 and 70 give a max of 100. flag and buyUpHeadOffice turn the
 * flag count and buyout result into localized text.
 */
using System;
using Message;
using President.Models;
using President.Models.Apis.MultiPlay;

namespace President.ViewModels
{
		public class TeamContainerViewModel : ViewModel
		{
				private FinishTeamModel m_model;
				private FinishTeamModel m_enemy;

				public TeamContainerViewModel(FinishTeamModel model, FinishTeamModel enemy)
				{
						m_model = model;
						m_enemy = enemy;
				}

				public int population
				{
						get { return m_model.population; }
				}

				public int coin
				{
						get { return m_model.coin; } 
				}

				public int area
				{
						get { return m_model.area; }
				}

				public int populationPoint
				{
						get { return m_model.populationPoint; }
				}

				public int coinPoint
				{
						get { return m_model.coinPoint; }
				}

				public int areaPoint
				{
						get { return m_model.areaPoint; }
				}

				public int populationPointMax
				{
						get { return m_model.populationPoint + m_enemy.populationPoint; }
				}

				public int coinPointMax
				{
						get { return m_model.coinPoint + m_enemy.coinPoint; }
				}

				public int areaPointMax
				{
						get { return m_model.areaPoint + m_enemy.areaPoint; }
				}

				public string flag
				{
						// The localized string is a format pattern whose only argument is the flag
						// count.
						get { return String.Format(GameString.GetString(Common_msg.PVP_TEAM_RESULT_FLAG_COUNT), m_model.flag); }
				}

				public string buyUpHeadOffice
				{
						get { return m_model.buyUpHeadOffice ? GameString.GetString(Common_msg.PVP_TEAM_RESULT_BUYOUT) : GameString.GetString(Common_msg.PVP_TEAM_RESULT_NOT_BUYOUT); }
				}

				public int totalPoint
				{
						get { return m_model.totalPoint; }
				}
		}
}
