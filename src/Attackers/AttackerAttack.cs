namespace President.Attackers
{
	/// <summary>The attacker has reached its target and strikes it; the hits come from the model's events.</summary>
	public class AttackerAttack : AttackerState
	{
		protected override void EnterImpl()
		{
			PlaceAt(model.gridPos);
			Face(attacker.targetGridPos - model.gridPos);
			attacker.Animate("Attack");
		}
	}
}
