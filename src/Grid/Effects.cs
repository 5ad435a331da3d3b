namespace President.Grid
{
	/// <summary>
	/// Effects shown on the grid (EffectController), by the design type of an event panel; each
	/// is the prefab Resources "Effects/&lt;name&gt;".
	/// </summary>
	public enum Effects
	{
		None = 0,
		BuildingExplosion = 1,
	}
}
