/*
 * Actions for collecting auto-produced items from a building. There is a normal form, an offline
 * form that differs only by action type, and a tutorial form that clears the building's tutorial
 * flag before running the normal logic. PrepareImpl grants development points for the collected
 * amount. ExecuteImpl applies the collection only when the session's own user is the executing
 * user. The extension picks the tutorial form while the model's tutorial flag is set.
 */
using UnityEngine;
using President.Models.Defs;
using System;

namespace President.Models
{
	/// <summary>
	/// Adds no behaviour of its own; only its action type differs from CollectItemAction.
	/// </summary>
	[MultiPlayAction(false)]
	[PresidentAction(ActionType.Building_collectItemOffline, "自動生産アイテムのオフライン回収")]
	public class CollectItemOfflineAction : CollectItemAction
	{
		public CollectItemOfflineAction()
		{
		}
		
		public CollectItemOfflineAction(BuildingModel building, Def< ItemDef >.Ref item, int count, DateTime collectedAt)
			: base(building, item, count, collectedAt)
		{
		}
	}

	[PresidentAction(ActionType.Building_collectItem, "自動生産アイテムを回収")]
	[MultiPlayAction(false)]
	public class CollectItemAction : BuildingAction
	{
		[SerializableField("itemId")]
		protected Def< ItemDef >.Ref m_Items;

		[SerializableField("count")]
		protected int m_count;

		[SerializableField("bonus")]
		protected bool m_bonus;

		[SerializableField("collectedAt")]
		protected System.DateTime m_collectedAt;

		public CollectItemAction()
		{
		}
		
		public CollectItemAction(BuildingModel building, Def<ItemDef>.Ref item, int count, DateTime collectedAt)
			: base(building)
		{
			m_Items = item;
			m_count = count;
			m_collectedAt = collectedAt;
		}
		
		protected override bool DontManipulateVersionInTeam()
		{
			return true;
		}
		
		public override bool IsCollectingAction()
        {
            return true;
        }
		
		public override bool PrepareImpl(UserModel user)
		{
			var building = GetValue(user.buildings);
			var g = building.GetGenerateItem();
			// The count is turned into whole generation batches before it is multiplied. For
			// example, m_count 6 with g.count 3 gives 2 batches, times developmentPoint.
			// Non-multiples depend on how ToInt rounds.
			GainDevelopmentPoint(user, ((double)m_count / (double)g.count).ToInt() * g.developmentPoint);

			return true;
		}

		public override bool ExecuteImpl(UserModel user)
		{
			var building = GetValue(user.buildings);

			// Only the executor whose session self is this user changes the building; other
			// executors just mark the user dirty.
			if (self.id == user.id)
			{
				using (user.buildings.Modify(building, true))
				{
					building.CollectItem(user, building, m_count, m_collectedAt);
				}
			}

			user.SetDirty();

			return true;
		}
	}
	
	[PresidentAction(ActionType.Tutorial_collectItem)]
	public class TutorialCollectItemAction : CollectItemAction
	{
		public TutorialCollectItemAction()
		{
		}
		
		public TutorialCollectItemAction(BuildingModel building, Def<ItemDef>.Ref item, int count, DateTime collectedAt)
			: base(building, item, count, collectedAt)
		{
		}
		
		public override bool ExecuteImpl (UserModel user)
		{
			var building = GetValue(user.buildings);
			// This clears the flag on the building as resolved from the user's collection, apart
			// from the flag the extension already cleared on the model it was given.
			building.modifiedForTutorial = false;
			return base.ExecuteImpl (user);
		}
	}
	
	static class CollectItemActionExtensions
	{
		public static CollectItemAction CollectItem(
			this IHasUserExecutor user, BuildingModel model, Def<ItemDef>.Ref item, int count, DateTime collectedAt)
		{
			CollectItemAction action;
			
			// The flag is cleared right after choosing the tutorial form, so only the next
			// collection from this model uses it.
			if(model.modifiedForTutorial)
			{
				action = new TutorialCollectItemAction(model, item, count, collectedAt);
				model.modifiedForTutorial = false;
			}
			else
			{
				action = new CollectItemAction(model, item, count, collectedAt);
			}
			
			return user.Execute (action);
		}

		public static CollectItemOfflineAction CollectItemOffline(
			this IHasUserExecutor user, BuildingModel model, Def<ItemDef>.Ref item, int count, DateTime collectedAt)
		{
			return user.Execute(new CollectItemOfflineAction(model, item, count, collectedAt));
		}
	}
}
