/*
 * Action that collects finished items from a building's selectable production. The constructor
 * captures how many items are collectable and an offset scaled by production speed. PrepareImpl
 * locks the building and grants development points for the completed items. ExecuteImpl collects
 * m_count items when the session's own user is the executor and then unlocks the building, so
 * Prepare and Execute must run as a pair.
 */
using System;

namespace President.Models
{
	[MultiPlayAction(false)]
	[PresidentAction(ActionType.Product_collect, "選択式生成アイテムを回収")]
	public class FinishProductItemAction : BuildingAction
	{
		[TemporaryOptional]
		[SerializableField("offsetTime", "停電期間を送る")]
		protected TimeSpan m_offset;
		
		[Optional]
		[SerializableField("count", "回収したアイテムの個数")]
		protected int m_count;

		public FinishProductItemAction()
		{
		}
		
		public FinishProductItemAction(BuildingModel building)
			: base(building)
		{
			// The collected-at offset is multiplied by the building's production speed.
			m_offset = building.GetCollectedAtOffset().Mul(building.speedForProduce);
			m_count = building.GetCollectableProductCount();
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
			Lock(building);
			
			// Points are summed as floats and converted once, so completed items worth 1.5 and 2
			// give 3.5 before ToInt.
			float d = 0f;
			for(int i=0;i<building.productItem.GetItemNum();i++)
			{
				if(building.productItem.isCompletedItem(building,i))
					d += building.productItem.GetItem(i).developmentPoint;
			}
			GainDevelopmentPoint(user, d.ToInt());

			return true;
		}
		
		public override bool ExecuteImpl(UserModel user)
		{
			var building = GetValue(user.buildings);

			if(self.id == user.id)
			{
				using (user.buildings.Modify(building, true))
				{
					building.CollectProduct(user, building,m_count);
				}
				user.SetDirty();
			}
			
			// Unlock sits outside the self check, so the lock taken in PrepareImpl is released on
			// every executor.
			Unlock(building);

			return true;
		}
	}
	
	static class FinishProductItemActionExtensions
	{
		public static FinishProductItemAction ProduceComplete(
			this IHasUserExecutor user, BuildingModel model)
		{
			var action = new FinishProductItemAction(model);
			return user.Execute (action);
		}
	}
}
