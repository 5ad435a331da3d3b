// Stand-in for Unity's Debug: writes messages to the console (or to EngineLoop.log, the player's log file, when
// set) and passes them to Application's log callback.
using System;
using System.Diagnostics;

namespace UnityEngine {
	public static class Debug {
		public static void Log(object message) { Write(LogType.Log, message); }
		public static void Log(object message, Object context) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message); }

		// The stack trace goes on with the inner exceptions, as Unity's console shows them.
		public static void LogException(Exception exception) {
			string text = exception.GetType().Name + ": " + exception.Message;
			string stackTrace = exception.StackTrace ?? string.Empty;
			for (var inner = exception.InnerException; inner != null; inner = inner.InnerException)
				stackTrace += "\n---> " + inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace;
			Emit(LogType.Exception, text, stackTrace);
		}
		public static void LogException(Exception exception, Object context) { LogException(exception); }

		static void Write(LogType type, object message) {
			string text = message == null ? "Null" : message.ToString();
			Emit(type, text, new StackTrace(2, false).ToString());
		}

		// Warnings and errors go to stderr, plain messages to stdout; all to the log file instead when one is set.
		static void Emit(LogType type, string text, string stackTrace) {
			var log = EngineLoop.log;
			if (log != null) {
				lock (log) {
					log.WriteLine(type == LogType.Log ? text : type + ": " + text);
					if (type == LogType.Exception) log.WriteLine(stackTrace);
					log.Flush();
				}
			} else if (type == LogType.Log) Console.WriteLine(text);
			else Console.Error.WriteLine(type + ": " + text);
			Application.CallLogCallback(text, stackTrace, type);
		}
	}
}
