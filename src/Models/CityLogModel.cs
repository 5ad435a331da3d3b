/*
 * Holds a city log as a list of entries plus optional banner and page paths.
 */
using System.Collections.Generic;

namespace President.Models
{
	public class CityLogModel
	{
		[Optional]
		[SerializableField( "banner" )]
		protected string m_bannerPath = null;

		[Optional]
		[SerializableField( "url" )]
		protected string m_pagePath = null;

		[SerializableField("logs")]
		protected List<LogModel> m_logs = new List<LogModel>();

		public List<LogModel> logs {
			get { return m_logs; }
			set { m_logs = value; }
		}

		public string bannerPath {
			get { return m_bannerPath; }
		}

		public string pagePath {
			// Falls back to "/news" when no "url" was loaded.
			get { return m_pagePath ?? "/news"; }
		}
	}
}
