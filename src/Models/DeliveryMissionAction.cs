/*
 * Records a mission delivery. The action targets one MissionModel and carries the delivered item
 * id; execution resolves the target within the user's missions and passes it, with the id, to
 * DeliveryComplete.
 */
using President.Models;

namespace President.Models
{
	[PresidentAction( ActionType.Mission_delivery ), NotSequencial]
	public class DeliveryMissionAction : SingleTargetAction< MissionModel >
	{
		/// <summary>
		/// Holds the delivered item's id, which the delivery extension takes from
		/// DeliveryItemModel.item.id.
		/// </summary>
		[SerializableField( "id" )]
		private int m_id;

		public DeliveryMissionAction()
		{
		}

		public DeliveryMissionAction( MissionModel model, int id )
			: base( model )
		{
			this.m_id = id;
		}

		public override bool ExecuteImpl( UserModel user )
		{
			var target = this.GetValue( user.missions );
			user.missions.DeliveryComplete( target, this.m_id );
			return true;
		}
	}
}
