/*
 * Presents buyout data for a single building model: price, buyout time, name, power, water, coin
 * output and icon. It also declares a start event.
 */
using UnityEngine;

using President.Models;

namespace President.ViewModels
{
	public class BuyoutViewModel : BasicViewModel
	{
		private BuildingModel m_model;
		private float m_timeRate;
		
		/// <summary>
		/// Starts with an empty handler so it can be raised without a null check.
		/// </summary>
		public event Command OnStart = delegate {};
		
		public BuyoutViewModel(BuildingModel model)
		{
			m_model = model;
			
			float timeReduceRate = 1.0f;
			float timeLessRate = 1.0f;
			// Both factors are fixed at 1.0, so the rate is 1 and the buyout time is shown
			// unscaled.
			m_timeRate = timeReduceRate * timeLessRate;
		}
		
		public BuildingModel model
		{
			get
			{
				return m_model;
			}
			set
			{
				m_model = value;
			}
		}
		
		public string price { get { return model.buyoutPrice.coin.ToString(); } }
		public string time 
		{ 
			get 
			{
				var t = model.GetBuyoutTime().Mul(m_timeRate);
				// Adding the duration to the zero DateTime and printing HH:mm:ss drops whole days,
				// so 25 hours displays as 01:00:00.
				return new System.DateTime(0).Add(t).ToString("HH:mm:ss");
			}
		}
		
		public string name { get { return model.def.name; } }
		public string power { get { return model.GetElectricity().ToString(); } }
		public string water { get { return model.GetWater().ToString(); } }
		public string coin { get { return model.GetIncreaseCoin().ToString(); } }
		
        public SpriteRepresentation image { get { return model.def.icon; } }
	}
		
}
