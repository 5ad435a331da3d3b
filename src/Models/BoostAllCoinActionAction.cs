/*
 * Records a gold boost that collects coin from several commercial buildings at once, carrying the
 * building references, the coin gained and the gold spent. Only PrepareImpl changes state: it adds
 * m_coin to the user's coin when IsManageable allows. ExecuteImpl does nothing and returns true.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using President.Models;

namespace President.Models
{
	[MultiPlayAction(true)]
	[PresidentAction(ActionType.Building_boostAllCoinWithGold)]
	public class BoostAllCoinAction : PresidentAction
	{
		[SerializableField("buildings","対象となる商業施設")]
		protected List<CollectionManager<BuildingModel>.Ref> m_buildings;

		[SerializableField("coin","取得したコイン")]
		protected int m_coin;

		[SerializableField("gold","消費したゴールド")]
		protected int m_gold;

		public BoostAllCoinAction()
		{
			
		}

		public BoostAllCoinAction( List<BuildingModel> buildings, int coin, int gold )
		{
			m_buildings	= ModelExtensions.Reference<BuildingModel>( buildings ).ToList();
			m_coin		= coin;
			m_gold		= gold;
		}

		/// <summary>
		/// Shares the source's building list instance rather than copying it. BoostAllCoin uses
		/// this to execute a fresh action built from a prepared one.
		/// </summary>
		public BoostAllCoinAction( BoostAllCoinAction source )
		{
			m_buildings	= source.buildings;
			m_coin		= source.coin;
			m_gold		= source.gold;
		}
		
		public List<CollectionManager<BuildingModel>.Ref> buildings { get { return m_buildings; } }
		public int coin { get { return m_coin; } }
		public int gold { get { return m_gold; } }
		
		/// <summary>
		/// Wraps m_gold in a new PriceModel on every read; PrepareImpl does not spend it.
		/// </summary>
		public PriceModel price { get { return new PriceModel( 0, m_gold, 0 ); } }

		public override bool PrepareImpl( UserModel user )
		{
			if ( IsManageable( user ) )
			{
				user.coin += m_coin;
			}
			return true;
		}
		
		#region override
		public override bool ExecuteImpl( UserModel user )
		{
			return true;
		}
		#endregion	
	}
	
	static class BoostAllCoinActionExtensions
	{
		public static BoostAllCoinAction BoostAllCoin( this IHasUserExecutor user, BoostAllCoinAction action )
		{
			return UserActionExecutions.Execute( user, new BoostAllCoinAction( action ) );
		}
	}
}
