using UnityEngine;

namespace President.Models
{
	/// <summary>
	/// A city's balance in three respects; max is the largest of them.
	/// </summary>
	public class BalanceValue
	{
		public BalanceValue(float population, float business, float environment)
		{
			this.population = population;
			this.business = business;
			this.environment = environment;
		}

		public float population { get; private set; }
		public float business { get; private set; }
		public float environment { get; private set; }

		public float max
		{
			get { return Mathf.Max(population, Mathf.Max(business, environment)); }
		}
	}
}
