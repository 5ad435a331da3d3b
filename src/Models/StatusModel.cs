/*
 * Carries one serialized boolean flag, exposed read-only through status.
 */
namespace President.Models
{
	public class StatusModel : ModelBase, IHasHash
	{
		[SerializableField( "status" )]
		bool m_status;
		public bool status {
			get { return m_status; }
		}
	}
}
