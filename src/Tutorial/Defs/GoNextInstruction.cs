/*
 * Looks up an Instructions asset by the configured key and, if found, has the controller singleton
 * execute it. An unknown key does nothing.
 */
namespace President.Tutorial.Defs
{
	using Models;

	[Describe("インストラクション/指定してインストラクションを実行")]
	[SubClass(TutorialInstructionType.GO_NEXT_INSTRUCTION)]
	public class GoNextInstruction : TutorialInstruction
	{
		[SerializableField("name", "インストラクションのKey")]
		private string m_name;

		public override void Execute(TutorialController controller)
		{
			var instuction = SerializableAsset<Instructions>.Get(m_name);
			if(instuction != null)
			{
				TutorialController.Instance.ExecuteInstruction(instuction);
			}
		}
	}
}
