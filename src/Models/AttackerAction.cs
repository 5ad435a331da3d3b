/*
 * Abstract base for actions where an attacker acts on a building. The building goes to
 * BuildingAction, and the action stores serializable references to the attacker instance and to
 * its definition.
 */
using President.Models.Defs;

namespace President.Models

{
	public abstract class AttackerAction:BuildingAction
	{
		[SerializableField("attackerId")]
		protected Def<AttackerDef>.Ref m_attackerId;
		[SerializableField("attackerHash")]
		protected CollectionManager<AttackerModel>.Ref m_attacker;

		protected AttackerAction ()
		{
		}
		public AttackerAction (AttackerModel attacker,BuildingModel target):base(target)
		{
			m_attacker = new CollectionManager<AttackerModel>.Ref (attacker);
			m_attackerId = attacker.def.Reference;
		}
	}
}
