using President.Networking;

namespace President.Models.Apis
{
	/// <summary>
	/// Names the player.
	/// </summary>
	[EntryPoint("/users/rename")]
	public class AssignName : Api<AssignName.Response>
	{
		[PostParam("name")]
		protected string m_name;

		public AssignName(string name)
		{
			m_name = name;
		}

		/// <summary>
		/// The name the player has now.
		/// </summary>
		public class Response
		{
			[SerializableField("name"), Optional]
			protected string m_name;

			public string name { get { return m_name; } }
		}
	}
}
