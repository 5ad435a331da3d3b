using System;
using System.Runtime.ExceptionServices;
using UnityEngine;

/// <summary>
/// Called from the catch-all blocks that swallow a failure and carry on.
/// </summary>
public static class ExceptionDebugger
{
	/// <summary>
	/// A failed assertion or exhausted memory is not a failure a caller can carry on from: it is
	/// rethrown with its original stack trace. Any other exception is logged as a warning and the
	/// caller goes on.
	/// </summary>
	public static void DetectUnsupportedException(this Exception e)
	{
		if (e is AssertionException || e is OutOfMemoryException) {
			ExceptionDispatchInfo.Capture(e).Throw();
		}
		Debug.LogWarning(e);
	}
}
