
/*
 * When executed, switches the app's main state machine into AtackOwnerLoginState. The action
 * carries no data and always succeeds.
 */
namespace President.Models
{
	[PresidentAction(ActionType.Attacker_ownerLogin,"オーナーがログインしたらサーバーからpublishされる")]
	[NotSequencial]
	public class AttackerOwnerLoginAction:PresidentAction
	{
		public AttackerOwnerLoginAction(){}
		public override bool ExecuteImpl (UserModel user)
		{
			SingletonBehaviour<App.Main>.Instance.State ().Enter<App.MainStates.AtackOwnerLoginState> ();
			return true;
		}
	}
}
