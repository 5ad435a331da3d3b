/*
 * Static app settings whose defaults are development values; when release is true, init switches
 * the save version, language, debug logging and API address to release values.
 */
using UnityEngine;

public static class Property
{
	public static string BundleIdentifier = "jp.selrovio.dtsd";
	public static string DEVELOPMENT_API_URL = "http://stg.api.example/";
	public static string PRODUCTION_API_URL = "http://api.example/";
	public static string SAVE_VERSION = "10011";
	public static bool release = false;
	public static bool useNative = true;
	
	public static SystemLanguage language = SystemLanguage.Japanese;
	public static bool debugLog = true;
	public static Vector3 screen = new Vector3(480, 800,0);
	public static string ApiUrl = DEVELOPMENT_API_URL;
	
	/// <summary>
	/// Runs after the field initializers.
	/// </summary>
	static Property()
	{
		init ();
	}
	
	public static string SaveVersion()
	{
		// Adds an underscore, so the default "10011" becomes "10011_".
		return SAVE_VERSION + "_";
	}

	public static void init()
	{
		if(release){
			SAVE_VERSION = "9999";
			language = Application.systemLanguage;
			debugLog = false;
			ApiUrl = PRODUCTION_API_URL;
		}

	}
}
