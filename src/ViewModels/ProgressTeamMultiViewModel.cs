/*
 * Shows the result of a team multiplayer round: two team containers built from the finished model,
 * and how long ago the session last progressed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using President.Models;
using President.Models.Apis.MultiPlay;
using President.Views;

namespace President.ViewModels
{
		public class ProgressTeamMultiViewModel : ViewModel
		{
				public Command OnRequestClose = () => { };

				private readonly FinishTeamMultiModel m_model;
				private readonly DateTime m_lastProgressAt;

				public ProgressTeamMultiViewModel(FinishTeamMultiModel model)
				{
						m_model = model;
						// Captured once here; the elapsed text is recomputed against the current
						// time on each read, so it grows while the screen is open.
						m_lastProgressAt = Session.current.lastProgressAt;
						SetDirty();
				}

				public IEnumerable<TeamContainerViewModel> teams
				{
						get {
								var teams = m_model.m_teams;
								var ret = new List<TeamContainerViewModel> ();
								// Expects at least two teams. Each container gets the other team
								// as its enemy, so its point maxima cover both.
								ret.Add (new TeamContainerViewModel (teams [0], teams [1]));
								ret.Add (new TeamContainerViewModel (teams [1], teams [0]));
								return ret;
						}
				}

				public string lastProgressAt
				{
						get {
								return FormatLastUpdateTime(m_lastProgressAt);
						}
				}

				string FormatLastUpdateTime(DateTime time)
				{
						TimeSpan timeSpan = TimeProvider.Instance.GetTime () - time;
						var sb = new StringBuilder ();
						// Hours and minutes appear when nonzero and seconds only when both are
						// zero, e.g. 1h 5m 30s gives "1時間5分前" and 45 seconds gives "45秒前".
						if (timeSpan.Hours > 0) {
								sb.Append (timeSpan.Hours + "時間");
						}

						if (timeSpan.Minutes > 0) {
								sb.Append (timeSpan.Minutes + "分");
						}

						if (timeSpan.Hours == 0 && timeSpan.Minutes == 0) {
								sb.Append (timeSpan.Seconds + "秒");
						}

						sb.Append ("前");
						return sb.ToString ();
				}
		}
}
