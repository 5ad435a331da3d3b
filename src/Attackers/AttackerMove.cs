namespace President.Attackers
{
	/// <summary>
	/// The attacker walks along its path: the view follows the position the model is at, and
	/// stands still once it has caught up.
	/// </summary>
	public class AttackerMove : AttackerState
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
