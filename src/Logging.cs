using President.Models.Apis;

namespace President
{
	/// <summary>
	/// Logs by category, and sends the logs that matter to the server as crash reports.
	/// </summary>
	public class Logging : SingletonBehaviour<Logging>
	{
		public static void Debug(string category, string message)
		{
			var context = LoggingContext.current;
			UnityEngine.Debug.Log(context != null
				? string.Format("[{0}] ({1}) {2}", category, context, message)
				: string.Format("[{0}] {1}", category, message));
		}

		public void SendLog(string log)
		{
			UnityEngine.Debug.LogError(log);
			new SendCrashReport(log).Request((error, model, www) => { });
		}
	}
}
