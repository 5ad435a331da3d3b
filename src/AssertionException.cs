using System;

/// <summary>
/// A broken assumption of the game's own code; ExceptionDebugger never lets it be swallowed.
/// </summary>
public class AssertionException : Exception
{
	public AssertionException(string message) : base(message)
	{
	}
}
