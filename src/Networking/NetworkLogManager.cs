namespace President.Networking
{
	/// <summary>
	/// Writes each request (URL and parameters) to the network log while developing.
	/// </summary>
	public static class NetworkLogManager
	{
		static readonly Logger logger = new Logger("networking.request");

		public static void RequestLog(string url, string log)
		{
			logger.Debug("{0}\n{1}", url, log);
		}
	}
}
