/*
 * Global debug switches kept as mutable static fields, plus a logger tagged "debug".
 */
using President;

public class PresidentDebugCommands
{
	private static Logger logger = new Logger ("debug");

    public static bool ignoreError;
	public static bool IgnoreBuyableCount = false;
	public static float networkErrorRate = 0f;
	public static float networkDelay = 0f;
}
