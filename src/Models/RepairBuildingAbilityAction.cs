/*
 * Repairs a building through its repairable ability. PrepareImpl refuses a locked ability, charges
 * the final repair price for a manageable user and locks the ability. ExecuteImpl finishes the
 * ability on the building, emits a NONE event and marks the user dirty. RepairBuilding picks the
 * gold variant whenever the final price includes gold.
 */
using System.Linq;


namespace President.Models
{
	[PresidentAction(ActionType.Ability_buildingRepair)]
	[DontBuffer]
	[MultiPlayAction(false)]
	public class RepairBuildingAbilityAction : SingleTargetAction<BuildingAbilityModel>
	{
		[SerializableField("buildingHash")]
		protected CollectionManager<BuildingModel>.Ref m_building;
		[SerializableField("buildingVersion")]
		protected int m_buildingVersion;


		public RepairBuildingAbilityAction() : base() {}
		public RepairBuildingAbilityAction(BuildingModel building)
			: base(building.abilities.OfType<RepairableAbilityModel>().FirstOrDefault())
		{
			m_building = new CollectionManager<BuildingModel>.Ref(building);
			m_buildingVersion = building.version;
		}

		public override bool PrepareImpl(UserModel context)
		{
			BuildingModel building = m_building.GetValue(context.buildings);
			BuildingAbilityModel model = this.GetValue(building.abilities);

			if(IsLocked(model))
				return false;

			if(IsManageable(context))
			{
				// The charge is recomputed from the building here, not taken from the gold stored
				// in the gold variant.
				PriceModel price = context.GetFinalPrice(building.RepairPrice());
				context.Pay(price);
			}

			Lock(model);

			return base.PrepareImpl(context);
		}

		public override bool ExecuteImpl(UserModel context)
		{
			var building = m_building.GetValue(context.buildings);
			// If the building or its ability is missing, the action fails with false.
			if(building != null)
			{
				var model = this.GetValue(building.abilities);
				if(model != null)
				{
					context.buildings.FinishAbility(building, model);
					building.Emit(BuildingModel.EventType.NONE);
					self.SetDirty();
				}
				else
					return false;
			}
			else
				return false;

			return true;
		}
	}

	[MultiPlayAction(false)]
	[PresidentAction(ActionType.Ability_buildingRepairWithGold)]
	[DontBuffer]
	public class RepairBuildingAbilityWithGoldAction : RepairBuildingAbilityAction
	{
		[SerializableField("gold")]
		protected int m_gold;

		public RepairBuildingAbilityWithGoldAction() : base() {}
		public RepairBuildingAbilityWithGoldAction(BuildingModel building, PriceModel price)
			: base(building) 
		{
			// This value is recorded for serialization and the gold property only. Payment still
			// uses the price computed in PrepareImpl.
			m_gold = (int)price.gold;
		}

		public int gold
		{
			get { return m_gold; }
		}
	}

	internal static class RepairBuildingAbilityActionExtensions
	{
		public static PresidentAction RepairBuilding(this IHasUserExecutor user, BuildingModel building)
		{
			UserModel owner = user as UserModel;
			PriceModel price = owner.GetFinalPrice(building.RepairPrice());
			PresidentAction action = null;
			// The test uses the int cast of price.gold, so any amount that truncates to 0 selects
			// the plain action.
			if((int)price.gold == 0)
				action = new RepairBuildingAbilityAction(building);
			else
				action = new RepairBuildingAbilityWithGoldAction(building, price);
			return user.Execute(action);
		}
	}
}
