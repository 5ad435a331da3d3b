namespace President.Attackers
{
	/// <summary>The attacker waits where it stands for a new target, facing the current one.</summary>
	public class AttackerIdle : AttackerState
	{
		protected override void EnterImpl()
		{
			attacker.Animate("Idle");
			Face(attacker.targetGridPos - drawnGridPos);
		}

		private void Update()
		{
			// The model keeps moving the attacker while it has somewhere to go.
			if ((model.gridPos - drawnGridPos).sqrMagnitude > 0.01f)
			{
				attacker.TryEnter<AttackerMove>();
			}
		}
	}
}
