using System;
using President.Models;
using President.Models.Apis;

namespace President.Networking
{
	/// <summary>
	/// Holds the server's region table (/settings/region): the device's region, which also names
	/// the asset host, and the regions of single APIs.
	/// </summary>
	public class ApiRegionManager : SingletonBehaviour<ApiRegionManager>
	{
		public const string DEFAULT_REGION = "near";

		RegionModel m_regions;

		/// <summary>
		/// The region the server chose for this device; "near" until the table is loaded.
		/// </summary>
		public string assetRegion
		{
			get
			{
				if (m_regions == null || string.IsNullOrEmpty(m_regions.region))
				{
					return DEFAULT_REGION;
				}
				return m_regions.region;
			}
		}

		/// <summary>
		/// The callback gets the error, Error.None when the table is loaded.
		/// </summary>
		public void RequestApiRegions(Action<Error> callback)
		{
			new Region().RequestWithRetry((error, model) => {
				if (!error.hasError)
				{
					m_regions = model;
				}
				callback.SafeInvoke(error);
			});
		}

		/// <summary>
		/// The region the table gives the API with this key ("ajax/users/login"), or null.
		/// </summary>
		public string GetApiRegion(string apiKey)
		{
			if (m_regions == null || m_regions.apiRegions == null)
			{
				return null;
			}
			foreach (var api in m_regions.apiRegions)
			{
				if (api.api == apiKey)
				{
					return api.region;
				}
			}
			return null;
		}
	}
}
