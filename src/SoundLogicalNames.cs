/// <summary>
/// Sound effects named by what they are for.
/// </summary>
public static class SoundLogicalNames
{
	public const string SE_SKILL_APPLY_COIN = "022_tap_coin_get";
	public const string SE_SKILL_COUNT_COIN = "023_e_coinbar_plus";
}
