using President.Models.Defs;

namespace President.Models.abilities
{
	/// <summary>
	/// An attacker without a special ability (data "ability": {"type": "DUMMY"}): it only does the damage of its
	/// level, as AttackerAbility's defaults say.
	/// </summary>
	[SubClass(AbilityType.DUMMY)]
	public class DummyAbility : AttackerAbility
	{
	}
}
