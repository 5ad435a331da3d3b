/*
 * Action that applies a list of product upgrades to a building when the session's own user is the
 * executor, then marks the UI and the user dirty.
 */
using System.Collections.Generic;
using President.Models.Defs;

namespace President.Models
{
	[PresidentAction(ActionType.Product_upgrade)]
	public class UpgradeProductItemAction : BuildingAction
	{
		[SerializableField("productItems")]
		protected List<ProductUpgradeItemModel>m_products;
		
		public UpgradeProductItemAction()
		{
		}
		
		public override bool ExecuteImpl(UserModel user)
		{
			var building = GetValue(user.buildings);
			
			if(self.id == user.id)
			{
				using (user.buildings.Modify(building, true))
				{
					building.UpdateProduct(m_products);
				}
			}
			
			GameUI.Instance.viewModel.SetDirty();
			user.SetDirty();

			return true;
		}
	}
}
