/*
 * Two tutorial steps swap the user name shown in the UI: each writes the view model's temporary
 * name and then marks the view model dirty.
 */
namespace President.Tutorial.Defs
{
    [SubClass(TutorialInstructionType.CHNAGE_USER_NAME)]
    [Describe("UI/表示上のユーザー名を変更する")]
	public class ChangeUserName : TutorialInstruction
	{
		[SerializableField("name")]
        protected string Name;
		public override void Execute(TutorialController controller)
        {
            GameUI.Instance.viewModel.TempUserName = Name;
            GameUI.Instance.viewModel.SetDirty();
        }
	}

    [Describe("UI/表示上のユーザー名を元に戻す")]
	[SubClass(TutorialInstructionType.RESET_USER_NAME)]
    public class ResetUserName : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
        {
            // Null clears the override that ChangeUserName set.
            GameUI.Instance.viewModel.TempUserName = null;
            GameUI.Instance.viewModel.SetDirty();
        }
	}
}
