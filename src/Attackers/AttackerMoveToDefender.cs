namespace President.Attackers
{
	/// <summary>The attacker turns from its building to a defender and walks up to it.</summary>
	public class AttackerMoveToDefender : AttackerState
	{
		protected override void EnterImpl()
		{
			attacker.Animate("Run");
		}

		private void Update()
		{
			if (WalkTowards(model.gridPos))
			{
				Face(attacker.targetGridPos - drawnGridPos);
			}
		}
	}
}
