/*
 * Login request that sends the device id and an inverted first-login flag, and asks for forced
 * time adjustment.
 */
using President.Networking;

namespace President.Models.Apis
{
	[EntryPoint("/users/login")]
	public class Login : Api<SingleLoginModel>
	{
		public Login() { }
		public Login(string deviceId, bool isFirstLogin) {
			m_deviceId = deviceId;
			// Inverted on purpose: passing isFirstLogin true sends isNotFirstLogin false.
			m_isNotFirstLogin = !isFirstLogin;
		}

		public override bool forceAdjustTime
		{
			get
			{
				return true;
			}
		}

		[PostParam("d")]
		protected string m_deviceId;

		[PostParam("isNotFirstLogin")]
		protected bool m_isNotFirstLogin;
	}
}
