using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;
using UnityEngine;

namespace President.Models
{
	/// <summary>
	/// A trouble the server has in store for the city: it starts when an action puts it in a
	/// building or sets the monster walking.
	/// </summary>
	public class HappeningReservedModel
	{
		[SerializableField("userHappeningId")]
		protected XorInt m_userHappeningId;

		[SerializableField("happeningParamId")]
		protected Def<HappeningParamDef>.Ref m_happening;

		[SerializableField("seed"), Optional]
		protected int m_seed;

		[SerializableField("rewards"), Optional]
		protected List<Reward> m_rewards = new List<Reward>();

		[SerializableField("friendReward"), Optional]
		protected HappeningModel.FriendReward m_friendReward = new HappeningModel.FriendReward();

		public HappeningReservedModel()
		{
		}

		/// <summary>
		/// A trouble of the parameter the client starts by itself, with no server id.
		/// </summary>
		public HappeningReservedModel(int happeningParamId)
		{
			m_happening = new Def<HappeningParamDef>.Ref(happeningParamId);
			m_seed = UnityEngine.Random.Range(0, 1000000);
		}

		public int userHappeningId
		{
			get { return m_userHappeningId; }
		}

		/// <summary>
		/// Picks the trouble's random choices (the building it breaks out in).
		/// </summary>
		public int seed
		{
			get { return m_seed; }
		}

		public HappeningParamDef happening
		{
			get { return m_happening.Value; }
		}

		public List<Reward> rewards
		{
			get { return m_rewards; }
		}

		public HappeningModel.FriendReward friendReward
		{
			get { return m_friendReward; }
		}

		/// <summary>
		/// Where a monster of this trouble starts and heads: from a corner of the session user's
		/// land, chosen by the seed, to the building it targets (the one nearest that corner), or
		/// to the middle of the land when none is there.
		/// </summary>
		public MoveHappeningModel.MoveHappeningStatus CreateMonsterStatus()
		{
			var session = Session.current;
			var user = session.user;
			var range = user.area != null ? user.area.range : RectArea.Empty;
			var minMax = range.ToMinMax();
			var corners = new[]
			{
				new Vector2(minMax[0], minMax[1]),
				new Vector2(minMax[2] - 1, minMax[1]),
				new Vector2(minMax[0], minMax[3] - 1),
				new Vector2(minMax[2] - 1, minMax[3] - 1),
			};
			var start = corners[Mathf.Abs(m_seed) % corners.Length];
			var monster = happening.happeningDef as MonsterHappeningDef;
			var target = session.buildings
				.Where(x => x.IsOwned(user) && monster != null && monster.IsTargetBuilding(x))
				.OrderBy(x => (x.pos - start).magnitude)
				.FirstOrDefault();
			var goal = target != null ? target.pos : new Vector2((minMax[0] + minMax[2]) / 2, (minMax[1] + minMax[3]) / 2);
			return new MoveHappeningModel.MoveHappeningStatus(start.x, start.y, goal.x, goal.y, TimeProvider.time, false);
		}
	}
}
