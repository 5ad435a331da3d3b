/*
 * Response wrapper that holds one serialized StorageCapacityModel under the key capacity and
 * exposes it read-only.
 */
namespace President.Models
{
	public class StorageCapacityResponseModel
	{
		[SerializableField( "capacity" )]
		protected StorageCapacityModel m_capacity;

		public StorageCapacityModel capacity
		{
			get { return m_capacity; }
		}
	}
}
