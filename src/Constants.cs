namespace President
{
	public static class Constants
	{
		/// <summary>
		/// Retries of an asset download, and the seconds after which an attempt counts as lost.
		/// </summary>
		public const int ASSET_DOWNLOADING_RETRY = 3;
		public const float ASSET_DOWNLOADING_TIMEOUT = 60f;

		public static class Apis
		{
			public static class SetUp
			{
				/// <summary>
				/// The kind of account a forgotten-password request is about.
				/// </summary>
				public enum AccountType
				{
					EMAIL = 1,
					GOOGLE = 2,
				}
			}
		}
	}
}
