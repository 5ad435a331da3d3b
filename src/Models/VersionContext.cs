namespace President.Models
{
	/// <summary>
	/// The compatibility version the rules run under. A session sets it to the version of its
	/// login (the lowest version of the players in it), so every client of a match applies the same
	/// rules; a rule that came with version v applies when IsCompatibleWith(v).
	/// </summary>
	public static class VersionContext
	{
		static int s_compatibleVersion = App.Env.compatibilityVersion;

		public static void SetCompatibleVersion(int version)
		{
			s_compatibleVersion = version;
		}

		public static bool IsCompatibleWith(int version)
		{
			return s_compatibleVersion >= version;
		}

		/// <summary>
		/// True when this application knows the rules of the given version.
		/// </summary>
		public static bool IsApplicationCompatibleWith(int version)
		{
			return App.Env.compatibilityVersion >= version;
		}
	}
}
