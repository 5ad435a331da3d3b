using President.Networking;

namespace President.Models.Apis
{
	/// <summary>
	/// Requests that buy more storage room with gold.
	/// </summary>
	public static class StorageCapacity
	{
		public abstract class AddStorageCapacity : Api<StorageCapacityResponseModel>
		{
			[PostParam("gold")]
			protected int m_gold;

			public int gold { get { return m_gold; } set { m_gold = value; } }
		}

		/// <summary>
		/// Room for stored buildings.
		/// </summary>
		[EntryPoint("/storage-capacity/add-building")]
		public class AddBuildingStorageCapacity : AddStorageCapacity
		{
		}

		/// <summary>
		/// Room for items.
		/// </summary>
		[EntryPoint("/storage-capacity/add-item")]
		public class AddItemStorageCapacity : AddStorageCapacity
		{
		}

		/// <summary>
		/// Room for attackers.
		/// </summary>
		[EntryPoint("/storage-capacity/add-attacker")]
		public class AddAttackerStorageCapacity : AddStorageCapacity
		{
		}
	}
}
