/*
 * Two steps that start or finish a mission for the current user. Each resolves the configured
 * mission definition, looks up the user's mission for it, and passes that mission to StartMission
 * or FinishMission.
 */
namespace President.Tutorial.Defs
{
	using President.Models;
	using Models.Defs;

	[Describe("システム/Mission/MISSION_START")]
	[SubClass(TutorialInstructionType.MISSION_START)]
	public class MissionStartInstruction : TutorialInstruction
	{
		[SerializableField("missionId")]
		private Def<MissionDef>.Ref m_def;
		public override void Execute(TutorialController controller)
		{
			facade.currentUser.StartMission(facade.currentUser.missions.GetUserMission(m_def.Value));
		}
	}

	[SubClass(TutorialInstructionType.MISSION_FINISH)]
	[Describe("システム/Mission/MISSION_FINISH")]
	public class MissionFinishInstruction : TutorialInstruction
	{
		[SerializableField("missionId")]
		private Def<MissionDef>.Ref m_def;
		public override void Execute(TutorialController controller)
		{
			facade.currentUser.FinishMission(facade.currentUser.missions.GetUserMission(m_def.Value));
		}
	}
}
