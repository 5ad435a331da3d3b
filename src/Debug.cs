using System;

/// <summary>
/// The game's log: UnityEngine.Debug with string.Format patterns. A message with arguments is a
/// pattern; one without is written as it is.
/// </summary>
public static class Debug
{
	public static void Log(object message)
	{
		UnityEngine.Debug.Log(message);
	}

	public static void Log(string format, params object[] args)
	{
		UnityEngine.Debug.Log(Format(format, args));
	}

	public static void LogWarning(object message)
	{
		UnityEngine.Debug.LogWarning(message);
	}

	public static void LogWarning(string format, params object[] args)
	{
		UnityEngine.Debug.LogWarning(Format(format, args));
	}

	public static void LogError(object message)
	{
		UnityEngine.Debug.LogError(message);
	}

	public static void LogError(string format, params object[] args)
	{
		UnityEngine.Debug.LogError(Format(format, args));
	}

	public static void LogException(Exception exception)
	{
		UnityEngine.Debug.LogException(exception);
	}

	private static string Format(string format, object[] args)
	{
		return args == null || args.Length == 0 ? format : string.Format(format, args);
	}
}
