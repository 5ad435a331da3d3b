/*
 * Base for attacker abilities, chosen through the string "type" field as an AbilityType subclass.
 * Every default here does nothing: Invoke returns null, both checks return false, and the effect
 * is empty, so a subclass overrides only what it uses.
 */
using System;
using MiniJSON;
using President.Models.abilities;


namespace President.Models.Defs
{
	[SuperClass (typeof(abilities.AbilityType), "type", SuperClassAttribute.Type.STRING)]
	public abstract class AttackerAbility
	{
		protected AttackerAbility ()
		{
		}

		public virtual PresidentAction Invoke (
			UserModel user,
			AttackerModel attacker,
			BuildingModel building,
			int damage)
		{
			return null;
		}

		public virtual void ShowAttackEffect (BuildingModel building)
		{
		}

		public virtual bool IsInvokableBuilding (BuildingModel building)
		{
			return false;
		}

		/// <summary>
		/// 回収時特殊能力者
		/// </summary>
		/// <returns>The collect ability.</returns>
		public virtual bool IsCollectAbility ()
		{
			return false;
		}
	}

}
