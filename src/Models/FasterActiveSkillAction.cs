using System;
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	/// <summary>
	/// Shortens the cool time of a building's active skill by the time of the tickets spent.
	/// </summary>
	[MultiPlayAction(false)]
	[PresidentAction(ActionType.Building_fasterSkillCoolTimeWithTicket)]
	public class FasterActiveSkillAction : BuildingAction
	{
		[SerializableField("items", "使用したチケット")]
		protected List<ItemModel> m_items = new List<ItemModel>();

		[SerializableField("invokeAt", "時短後のクールタイム開始時刻")]
		protected DateTime m_invokeAt;

		public FasterActiveSkillAction()
		{
		}

		/// <summary>
		/// The cool time start moves back by the tickets: 10 minutes passed and 5 minutes of
		/// tickets count as 15 minutes passed.
		/// </summary>
		public FasterActiveSkillAction( BuildingModel building, PriceModel price ) : base( building )
		{
			m_items = price.items.ToList();
			m_invokeAt = time - building.activeSkillSpanTime - m_items.GetTicketTime();
		}

		public override bool PrepareImpl( UserModel context )
		{
			if ( IsManageable(context) )
			{
				context.Pay( new PriceModel( 0, 0, 0, m_items ) );
			}
			return base.PrepareImpl( context );
		}

		public override bool ExecuteImpl( UserModel user )
		{
			var building = GetValue( user.buildings );
			building.SetActiveSkillCoolTimeStart( m_invokeAt );
			self.SetDirty();
			return true;
		}
	}

	static class FasterActiveSkillActionExtensions
	{
		public static FasterActiveSkillAction FasterActiveSkill( this IHasUserExecutor user, BuildingModel model, PriceModel price )
		{
			var action = new FasterActiveSkillAction( model, price );
			return UserActionExecutions.Execute( user, action );
		}
	}
}
