/*
 * Places an attacker taken from a specialist item. The constructor records the item, level,
 * position and target building, and PrepareImpl locks the target. ExecuteImpl then creates the
 * AttackerModel, registers it in the session and consumes one item. PutAttacker builds the action
 * and runs it through UserActionExecutions.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;

namespace President.Models
{
	// アタッカーの配置
	[MultiPlayAction(false)]
	[PresidentAction(ActionType.Attacker_put,"アタッカーを配置")]
	public class AttackerPutAction : ModelGeneratingAction<AttackerModel>
	{
		[SerializableField( "itemId", "配置するアタッカー" )]
		public Def<ItemDef>.Ref<SpecialistItemDef> m_item;

		[SerializableField( "level", "配置するアタッカーのレベル" )]
		public XorInt m_level;

		[TemporaryOptional]
		[SerializableField("x")] protected XorFloat m_x;
		[SerializableField("y")][TemporaryOptional] protected XorFloat m_y;

		[SerializableField( "target", "ターゲット建物" )]
		[TemporaryOptional]
		protected CollectionManager<BuildingModel>.Ref m_target;
		
		public AttackerPutAction()
		{
			
		}

		/// <summary>
		/// Stores only references and plain values so the action can be serialized, and pos is
		/// split into m_x and m_y.
		/// </summary>
		public AttackerPutAction( SpecialistItemDef item, int level, Vector2 pos, BuildingModel target )
		{
			m_item					= item.Reference;
			m_level					= level;
			
			m_target				= new CollectionManager<BuildingModel>.Ref( target );
			
			m_x						= pos.x;
			m_y						= pos.y;
		}		

		#region override
		public override bool PrepareImpl( UserModel context )
		{
			Lock( m_target.GetValue( currentSession.buildings ) );
			return true;
		}

		public override bool ExecuteImpl( UserModel user )
		{
			// The attacker definition comes from the item itself, so m_item must refer to an item
			// whose attacker is set.
			var attacker = new AttackerModel( m_hash, m_item.Value.attacker, m_level, user, m_x, m_y, m_target );

			// Add runs before Emit, so the attacker is already in the collection when the CREATE
			// event goes out.
			currentSession.attackers.Add( attacker );
			currentSession.attackers.Emit( Attackers.EventType.CREATE, attacker, user );
			
			// Exactly one unit of the item is subtracted per placement.
			user.items.Sub( m_item.Value, 1u );

			currentSession.SetDirty();
			return true;
		}
		#endregion
	}

	static class AttackerPutActionExtensions
	{
		public static AttackerPutAction PutAttacker( this IHasUserExecutor user, SpecialistItemDef item, int level, Vector2 pos, BuildingModel target )
		{
			var action = new AttackerPutAction( item, level, pos, target );
			return UserActionExecutions.Execute( user, action );
		}
	}
}
