using UnityEngine;

namespace President
{
	/// <summary>
	/// The level of detail the device can afford: a device with little memory is a lower device,
	/// which gets the light assets and frees memory before big loads.
	/// </summary>
	public class LODManager : Singleton<LODManager>
	{
		private const int LowerDeviceMemoryMegabytes = 1024;

		public bool isLowerDevice
		{
			get { return SystemInfo.systemMemorySize <= LowerDeviceMemoryMegabytes; }
		}
	}
}
