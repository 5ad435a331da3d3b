using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace President.Models
{
	/// <summary>
	/// A layout slot of edit mode: the buildings saved in it (null while it was never saved) and
	/// a picture of the city taken when it was saved, kept in a file of its own.
	/// </summary>
	public class EditSaveDataModel
	{
		[SerializableField("buildings"), Optional]
		protected List<BuildingSaveDataModel> m_buildings;

		[SerializableField("screenShot"), Optional]
		protected string m_screenShotFile;

		public List<BuildingSaveDataModel> buildings
		{
			get { return m_buildings; }
			set { m_buildings = value; }
		}

		/// <summary>
		/// Keeps the PNG data of the picture in the slot's file.
		/// </summary>
		public void WriteScreenShot(byte[] png)
		{
			if (string.IsNullOrEmpty(m_screenShotFile))
			{
				m_screenShotFile = "layout_" + HashGenerator.defaultGenerator.Generate() + ".png";
			}
			File.WriteAllBytes(Path.Combine(Application.persistentDataPath, m_screenShotFile), png);
		}
	}
}
