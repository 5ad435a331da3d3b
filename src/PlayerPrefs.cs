namespace President
{
	/// <summary>
	/// The game's access to the device's saved settings: the members it uses, passed through to
	/// UnityEngine.PlayerPrefs. Values that need protecting are encrypted by their owners
	/// (PlayerPrefsModel) before they get here.
	/// </summary>
	public static class PlayerPrefs
	{
		public static string GetString(string key)
		{
			return UnityEngine.PlayerPrefs.GetString(key);
		}

		public static string GetString(string key, string defaultValue)
		{
			return UnityEngine.PlayerPrefs.GetString(key, defaultValue);
		}

		public static void SetString(string key, string value)
		{
			UnityEngine.PlayerPrefs.SetString(key, value);
		}

		public static bool HasKey(string key)
		{
			return UnityEngine.PlayerPrefs.HasKey(key);
		}

		public static void DeleteKey(string key)
		{
			UnityEngine.PlayerPrefs.DeleteKey(key);
		}

		public static void Save()
		{
			UnityEngine.PlayerPrefs.Save();
		}
	}
}
