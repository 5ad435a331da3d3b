/*
 * Links the account to Facebook. The state locks UI visibility, logs in if needed, then asks the
 * server whether the Facebook identity already has an account. An unregistered identity is
 * registered, the current user's own account is marked connected, and another user's account leads
 * to an offer to switch. Confirming the switch calls the server and passes the response to
 * manager.SwitchAccount. Login errors or a missing user ID return to the account menu.
 */
using President.Models.Apis;
using M = President.Models;

namespace President.App.MainStates.SetUpStates
{
	public class RegisterFacebookAccountState : Base
	{
		protected FacebookController fb { get { return FacebookController.Instance; } }
		
		protected override void EnterImpl()
		{
			lockerControllers.Lock( GameUI.Instance.visibilityLocker );
			
			if( fb.isLoggedIn )
				CheckAccount();
			else
			{
				// The handler is subscribed before Login so that the callback is not missed;
				// LeaveImpl removes it.
				fb.OnFacebookLogin += OnFacebookLogin;
				fb.Login();
			}
		}
		
		private void OnFacebookLogin ( string error )
		{
			if(!string.IsNullOrEmpty(error))
			{
				gameUI.ShowAlertDialog(error, () => { Enter<AccountMenuState>(); });
				return;
			}
			
			// A login that reports no error but leaves no user ID goes back to the menu without a
			// server check.
			if( string.IsNullOrEmpty(fb.userId ))
				Enter<AccountMenuState>();
			else
				CheckAccount();
		}
		
		private void CheckAccount ( )
		{
			var api = President.Models.Apis.CheckAccount.Create( fb.GetAuthInfo() );
			ProcessApi<CheckAccount.Result>( api, HandleCheckAccount );
		}
		
		private void HandleCheckAccount( CheckAccount.Result result )
		{
			if( result.result == President.Models.Apis.CheckAccount.ResultType.NOT_REGISTERED )
			{
				var api = RegisterAccount.Create( fb.GetAuthInfo() );
				ProcessApi<RegisterAccount.Result>( api, HandleRegisterAccount );
			}
			else
			{
				// The account is already this player's when the server's user ID equals the
				// logged-in user's ID.
				if( result.userId == manager.loginUserModel.id )
				{
					prefs.isConnectedToFacebook = true;
					settings.facebook = true;
					Enter<AccountMenuState>();
				}
				else TrySwitch( result );
			}
		}
		
		private void HandleRegisterAccount( RegisterAccount.Result result )
		{
			// The registration path sets only settings.facebook, while an existing matching
			// account also sets prefs.isConnectedToFacebook.
			settings.facebook = true;
			Enter<AccountMenuState>();
		}
		
		private void TrySwitch( CheckAccount.Result result )
		{
			string message = Msg( Message.Common_msg.AUTH_SWITCH_ACCOUNT_DESCRIPTION, 
				result.name, result.level );
			// Confirming calls Switch; cancelling returns to the account menu.
			GameUI.Instance.ShowConfirmPanel( message,
				() => Switch(),
				() => Enter<AccountMenuState>()
			);
		}
		
		private void Switch()
		{
			var api = SwitchAccount.Create( fb.GetAuthInfo() );
			ProcessApi<M.AdvancedLoginResponse>( api, HandleSwitch );
		}
		
		private void HandleSwitch( M.AdvancedLoginResponse response, UnityEngine.WWW www )
		{
			manager.SwitchAccount( response, www );
		}
		
		protected override void LeaveImpl()
		{
			fb.OnFacebookLogin -= OnFacebookLogin;
		}
	}
}
