/*
 * Gold variant of building completion. It stores the gold from the price and charges it in
 * PrepareImpl before the base preparation. It then completes the building exactly as
 * FinishBuildingAction does.
 */
namespace President.Models
{
	/// <summary>
	/// Completes a building at once for gold.
	/// </summary>
	[PresidentAction(ActionType.Building_completeWithGold)]
	[MultiPlayAction(true)]
	public class FinishBuildingNowAction : FinishBuildingAction
	{
		[SerializableField("gold")]
		protected int m_gold;

		public FinishBuildingNowAction() : base() {}
		public FinishBuildingNowAction(BuildingModel building, PriceModel price)
			: base(building)
		{
			// Only the gold of the price is charged.
			m_gold = (int)price.gold;
		}

		public override bool PrepareImpl(UserModel context)
		{
			if(IsManageable(context))
				context.Pay(new PriceModel(0, m_gold, 0));

			return base.PrepareImpl(context);
		}
	}

	internal static class FinishBuildingNowActionExtensions
	{
		public static FinishBuildingNowAction CompleteNow(this IHasUserExecutor user, BuildingModel model, PriceModel price, Features features = null)
		{
			return user.Execute(new FinishBuildingNowAction(model, price));
		}
	}
}
