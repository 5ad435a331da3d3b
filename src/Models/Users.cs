using System.Linq;

namespace President.Models
{
	/// <summary>
	/// The users of a session, looked up by id (a user's hash is its id).
	/// </summary>
	public class Users : CollectionManager<UserModel>
	{
		/// <summary>
		/// A user held by its id; it is written as the id. The user itself is found in a session.
		/// </summary>
		public new class Ref : IHasUserId, IHasTeamId, IObjDeserializable, IObjSerializable
		{
			XorInt m_id;

			Ref()
			{
			}

			public Ref(UserModel user)
			{
				m_id = user.id;
			}

			public Ref(int id)
			{
				m_id = id;
			}

			public Ref(XorInt id)
			{
				m_id = id;
			}

			public int id
			{
				get { return m_id; }
			}

			/// <summary>
			/// The team the user belongs to in the current session.
			/// </summary>
			int IHasTeamId.teamId
			{
				get
				{
					var team = GetTeam();
					return team != null ? team.id : TeamModel.InvalidTeamId;
				}
			}

			public UserModel GetValue(Session session)
			{
				return session.RetrieveUser(id);
			}

			public bool IsSameUser(Ref user)
			{
				return user != null && user.id == id;
			}

			public bool IsSameUser(UserModel user)
			{
				return user != null && user.id == id;
			}

			public TeamModel GetTeam()
			{
				return Session.current.teams.Get(this);
			}

			public bool IsSameTeam(TeamModel team)
			{
				return team != null && team.users.Any(x => x.IsSameUser(this));
			}

			public bool IsSameTeam(UserModel user)
			{
				return user != null && IsSameTeam(user.GetTeam());
			}

			/// <summary>
			/// The same user, or, in a team match, a user of the same team.
			/// </summary>
			public bool IsSameUserOrTeam(Ref user)
			{
				if (IsSameUser(user)) return true;
				if (user == null || !Session.current.isTeamMulti) return false;
				var team = GetTeam();
				return team != null && user.IsSameTeam(team);
			}

			public bool IsSameUserOrTeam(UserModel user)
			{
				return user != null && IsSameUserOrTeam(user.Reference);
			}

			void IObjDeserializable.Deserialize(SerializationContext ctx, IDeserializationRoot o)
			{
				m_id = new XorInt(o.intValue, ctx);
			}

			object IObjSerializable.Serialize(SerializationContext ctx)
			{
				return id;
			}

			public override bool Equals(object obj)
			{
				var other = obj as Ref;
				return other != null && other.id == id;
			}

			public override int GetHashCode()
			{
				return id;
			}

			public override string ToString()
			{
				return string.Format("User#{0}", id);
			}
		}

		public Users()
		{
		}

		public Users(System.Collections.Generic.IEnumerable<UserModel> users) : base(users)
		{
		}

		public UserModel Get(int id)
		{
			return GetByHash(id.ToString());
		}
	}
}
