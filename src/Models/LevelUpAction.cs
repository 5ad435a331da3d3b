using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// The player's city reaches the next level (its people reached the level's count). The level
	/// shown stays the old one (effectiveLevel) until the level-up screen has played.
	/// </summary>
	[PresidentAction(ActionType.User_levelup)]
	[MultiPlayAction(false)]
	public class LevelUpAction : PresidentAction
	{
		[SerializableField("levelId", "上がったレベル")]
		protected Def<LevelDef>.Ref m_level;

		public LevelUpAction()
		{
		}

		public LevelUpAction(LevelDef level)
		{
			m_level = level.Reference;
		}

		public LevelDef level
		{
			get { return m_level.Value; }
		}

		/// <summary>
		/// Only the level right above the user's one is taken.
		/// </summary>
		public override bool ExecuteImpl(UserModel user)
		{
			if (user.level.GetNextLevel() != level)
			{
				return false;
			}
			user.level = level;
			user.SetDirty();
			user.Emit(UserModel.EventType.LEVEL_UP, level);
			return true;
		}
	}

	internal static class LevelUpActionExtensions
	{
		/// <summary>
		/// Takes the user up one level at a time while its people reach the next level's count.
		/// </summary>
		public static void TryLevelUp(this UserModel user)
		{
			var next = user.level != null ? user.level.GetNextLevel() : null;
			while (next != null && user.population.currentPeople >= next.people)
			{
				user.Execute(new LevelUpAction(next));
				if (user.level != next)
				{
					return;
				}
				next = next.GetNextLevel();
			}
		}
	}
}
