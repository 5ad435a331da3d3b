using System;
using System.IO;
using UnityEngine;

namespace President
{
	public static class CacheUtil
	{
		static readonly Logger logger = new Logger("assets");

		/// <summary>
		/// Deletes every downloaded file (assets, indexes, definitions and their versions); they
		/// are downloaded again when next needed.
		/// </summary>
		public static void DeleteCache()
		{
			var root = new DirectoryInfo(Application.temporaryCachePath);
			if (!root.Exists)
			{
				return;
			}
			foreach (var file in root.GetFiles())
			{
				TryDelete(() => file.Delete(), file.FullName);
			}
			foreach (var directory in root.GetDirectories())
			{
				TryDelete(() => directory.Delete(true), directory.FullName);
			}
		}

		static void TryDelete(Action delete, string path)
		{
			try
			{
				delete();
			}
			catch (Exception e)
			{
				logger.Error("failed to delete {0}: {1}", path, e.Message);
			}
		}
	}
}
