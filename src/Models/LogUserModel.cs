/*
 * Holds the minimal user data attached to a log entry: id, region and an optional area id. The
 * name and the follow and follower flags are fixed at empty and false.
 */
namespace President.Models
{
	public class LogUserModel : IMinimumUserModel, IUserRelationshipModel
	{
		[SerializableField( "userId" )]
		protected int m_id;

		[SerializableField( "region" )]
		protected string m_region;

		[Optional]
		[SerializableField( "areaId", "areaId" )]
		protected XorInt m_areaId;


        public LogUserModel()
		{
		}

		public int id {
			get { return m_id; }
			set { m_id = value; }
		}

		public string region {
			get { return m_region; }
			set { m_region = value; }
		}

		public int areaId {
			get { return m_areaId; }
			set { m_areaId = value; }
		}

		/// <summary>
		/// Logs carry no user name, so this is always empty.
		/// </summary>
		public string name {
			get { return string.Empty; }
		}

		public bool follow {
			get { return false; }
		}

		public bool follower {
			get { return false; }
		}

	}
}
