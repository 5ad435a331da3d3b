using System;

namespace President.Models
{
	/// <summary>
	/// Share of a resource (electricity or water) that the suppliers of a city can hand out to the
	/// buildings that need it.
	/// </summary>
	public static class ResourceDispatcher
	{
		/// <summary>
		/// Supply against demand of one resource. The default value has neither, which counts as
		/// fully supplied.
		/// </summary>
		public struct Result
		{
			public Result(int supply, int demand)
			{
				this.supply = supply;
				this.demand = demand;
			}

			public int supply { get; private set; }

			public int demand { get; private set; }

			/// <summary>
			/// Supplied part of the demand, at most 1: 30 supplied for 40 needed gives 0.75.
			/// </summary>
			public float rate
			{
				get { return demand <= 0 ? 1f : Math.Min(1f, (float)supply / demand); }
			}

			public bool insufficient
			{
				get { return supply < demand; }
			}
		}
	}
}
