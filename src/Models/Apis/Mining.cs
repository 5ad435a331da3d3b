/*
 * Mining requests send a building hash, an item id and an owner id, with the ids stored as XorInt
 * through implicit conversion from int.
 */
using President.Networking;
using President.Models.Apis.Responses;

namespace President.Models.Apis
{
	[EntryPoint("/mining")]
	public class Mining : Api<MiningResponseModel>
	{
		public Mining(int itemId, int ownerId, string buildingHash) {
			m_buildingHash = buildingHash;
			m_itemId = itemId;
			m_ownerId = ownerId;
		}

		[PostParam("buildingHash")]
		protected string m_buildingHash;
		[PostParam("itemId")]
		protected XorInt m_itemId;
		[PostParam("ownerId")]
		protected XorInt m_ownerId;
	}

	/// <summary>
	/// Reuses every parameter of Mining and differs from it only in its entry point.
	/// </summary>
	[EntryPoint("/mining/gold")]
	public class MiningWithGold : Mining
	{
		public MiningWithGold(int itemId, int ownerId, string buildingHash) : base(itemId, ownerId, buildingHash) { }
	}
}
