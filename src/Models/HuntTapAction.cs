/*
 * Registers a tap on a hunt target. The constructor captures the hunt id, the owning user, the
 * building the hunt may move to and the tap count; the id and the count are kept as XorInt.
 * Execution resolves that building and the session's hunt, stores the rewards field on the hunt,
 * and asks the session to apply the tap. Then, when the context is manageable or the session is
 * the own city, it plays a collect effect that matches the reward type over the hunt's building
 * and applies that reward.
 */
using System;
using System.Collections.Generic;
using President.Models;
using President.Grid;
using President.Networking;
using UnityEngine;

namespace President.Models
{
	[FriendSocialActionAttibute( false ),
	PresidentAction( ActionType.Hunt_tap ),
	Version( 3 ),
	NotNeedSenderObject]
	public class HuntTapAction : PresidentAction
	{
		[SerializableField( "userHuntId" )]
		XorInt m_id;
		[SerializableField( "toUserId" )]
		Users.Ref m_owner;
		[OverwriteField, Optional, SerializableField( "hash" )]
		CollectionManager< BuildingModel >.Ref m_building;
		[SerializableField( "count" ), OverwriteField]
		XorInt m_count;
		[DontSerialize, SerializableField( "rewards" ), Optional, OverwriteField]
		List< Reward > m_rewards;

		/// <summary>
		/// Only the local constructor sets this. The value -1 marks an instance with no local
		/// count, and execution then falls back to the serialized count.
		/// </summary>
		int m_myTapCount = -1;

		public HuntTapAction() {}
		public HuntTapAction( HuntingModel hunt, UserModel user, BuildingModel building, int count )
		{
			m_id = (XorInt)hunt.id;
			m_owner = (Users.Ref)user;
			if( building != null ) {
				m_building = building.Reference();
			} else {
				// When there is no movable building, it is encoded as a reference with an empty
				// hash.
				m_building = new CollectionManager< BuildingModel >.Ref( String.Empty );
			}
			m_count = (XorInt)count;
			m_myTapCount = count;
		}

		public HuntingModel GetHuntingModel()
		{
			// Returns null when the session has no hunt or when the session hunt's id differs from
			// this action's id.
			if( this.currentSession.hunt != null && this.currentSession.hunt.id == (int)m_id ) {
				return this.currentSession.hunt;
			}
			return null;
		}

		public override bool ExecuteImpl( UserModel context )
		{
			// Example: a locally built action with count 3 uses 3; an instance made by the
			// parameterless constructor keeps -1 and uses m_count.
			var count = m_myTapCount >= 0 ? m_myTapCount : (int)m_count;

			var building  = m_building.GetValue( currentSession.buildings );
			var hunt = GetHuntingModel();
			BuildingModel hBuilding = null;

			if( hunt != null ) {
				hunt.SetCompleteRewards( m_rewards );
				// The hunt's building is captured before TapHunt is called, and the effects below
				// use this captured value.
				hBuilding = hunt.building;
			}

			this.currentSession.TapHunt( hunt, count, context, building, (int)m_count );

			if( hunt != null ) {
				if( this.IsManageable( context ) || this.currentSession.isMyCity ) {
					// In the own city the session's user receives the reward; otherwise the
					// context user does.
					var user = this.currentSession.isMyCity ? this.currentSession.user : context;
					// Tap counts start at 1, so tap 1 takes rewards[0] and tap 3 takes rewards[2].
					var reward = hunt.rewards[ count - 1 ];
					if( hBuilding != null ) {
						var gb = GridFacade.Instance.Retrieve( hBuilding );
						reward.RequestStar( gb.transform, Vector3.zero );
						if( reward is BattlePointReward ) {
							CollectCoinEffect.I.ShotBattlePoint( gb.transform.position, reward.GetAmount( user ), true );
						} else if( reward is CoinReward ) {
							CollectCoinEffect.I.ShotCoin( gb.transform.position, reward.GetAmount( user ), true );
						} else if( reward is ItemReward ) {
							var item = (ItemReward)( object )reward;
							var model = new ItemModel( item.item.Reference, item.GetAmount( user ) );
							CollectCoinEffect.I.ShotItem( gb.transform.position, model );
						} else if( reward is DevelopmentPointReward ) {
							CollectCoinEffect.I.ShotDevelopPoint( gb.transform.position, reward.GetAmount( user ) );
						}
						// Once the serialized count reaches the hunt's maximum, an extra
						// catch-bonus effect is shot 40 units above the building.
						if( (int)m_count >= hunt.maxCount ) {
							CollectCoinEffect.I.ShotCatchBonus( gb.transform.position + new Vector3( 0f, 40f, 0f ) );
						}
					}
					// The reward is applied even when there is no hunt building and so no effect
					// is shown.
					reward.Apply( user );
				}
			}

			return true;
		}
	}
}
