using President.Networking;

namespace President.Models.Apis
{
	/// <summary>
	/// ログインボーナスの受取
	/// </summary>
	[EntryPoint("/users/login-bonus")]
	public class LoginBonus : Api<LoginBonusModel>
	{
	}
}
