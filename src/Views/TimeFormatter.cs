/*
 * Static helpers that turn a TimeSpan into localized text using GameString format strings. Each
 * returns an empty string for spans under one second or negative.
 */
using UnityEngine;
using System;
using Message;

namespace President.Views
{
	public class TimeFormatter
	{
		public TimeFormatter()
		{
		}

		public static string FormatTimeSpanForGameUI(TimeSpan ts)
		{
			// Picks the largest whole unit. For example, 1 day 5 h passes this test and gives 1
			// and 5, while 90 minutes fails it and the next branch gives 1 and 30 from TotalHours
			// and Minutes.
			if((int)ts.TotalDays > 0)
			{
				string s = GameString.GetString(Common_msg.PVP_TIMESPAN_FORMAT_1);
				return string.Format(s,(int)ts.TotalDays, ts.Hours);
			}
			else if((int)ts.TotalHours > 0)
			{
				string s = GameString.GetString(Common_msg.PVP_TIMESPAN_FORMAT_2);
				return string.Format(s, (int)ts.TotalHours, ts.Minutes);
			}
			else if((int)ts.TotalMinutes > 0)
			{
				string s = GameString.GetString(Common_msg.PVP_TIMESPAN_FORMAT_3);
				return string.Format(s, (int)ts.TotalMinutes, ts.Seconds);
			}
			else if((int)ts.TotalSeconds > 0)
			{
				string s = GameString.GetString(Common_msg.PVP_TIMESPAN_FORMAT_4);
				return string.Format(s, ts.Seconds);
			}

			return string.Empty;
		}

		public static string FormatTimeSpanForRanking(TimeSpan ts)
		{
			if((int)ts.TotalSeconds > 0)
			{
				string s = GameString.GetString(Common_msg.RANKING_TIMESPAN_FORMAT_ALL);
				return string.Format(s, ts.Days, ts.Hours, ts.Minutes, ts.Seconds);
			}
			
			return string.Empty;
		}

		public static string FormatTimeSpanForBuildingCategoryInfo(TimeSpan ts)
		{
			string strTimeSpan = string.Empty;
			// Appends one piece per non-zero component in day, hour, minute, second order, so 2
			// days 0 h 5 min gives only the day and minute pieces.
			if(ts.Days > 0)
			{
				string s = GameString.GetString(Common_msg.TIMESPAN_FORMAT_DAY);
				strTimeSpan += string.Format(s, ts.Days);
			}

			if(ts.Hours > 0)
			{
				string s = GameString.GetString(Common_msg.TIMESPAN_FORMAT_HOUR);
				strTimeSpan += string.Format(s, ts.Hours);
			}

			if(ts.Minutes > 0)
			{
				string s = GameString.GetString(Common_msg.TIMESPAN_FORMAT_MIN);
				strTimeSpan += string.Format(s, ts.Minutes);
			}

			if(ts.Seconds > 0)
			{
				string s = GameString.GetString(Common_msg.TIMESPAN_FORMAT_SEC);
				strTimeSpan += string.Format(s, ts.Seconds);
			}
			return strTimeSpan;
		}
	}
}
