/*
 * Links the account to the platform game service. Entering locks global panel input, shows the
 * connecting overlay, starts sign-in and starts a 30-second timeout. Whichever comes first, the
 * sign-in callback or the timeout, runs HandleSignIn, and m_handleSignIn turns any later call into
 * a no-op. Every server call waits for fresh auth info from AfterDerive, which falls back to the
 * account menu when derivation fails. The check, register and switch flow matches the Facebook
 * one, except that declining a switch signs out.
 */
using System.Collections;

using President.Models.Apis;
using M = President.Models;

namespace President.App.MainStates.SetUpStates
{
	public class RegisterPlatformAccountState : Base
	{
		AccountUtil accountUtil { get { return manager.accountUtil; } }
		/// <summary>
		/// Set on the first HandleSignIn so the sign-in callback and the timeout cannot both
		/// proceed.
		/// </summary>
		bool m_handleSignIn;
		
		protected override void EnterImpl()
		{
			lockerControllers.Lock( PanelBase.GlobalLock );
			lockerControllers.Lock( SingletonBehaviour<Fade>.Instance.VisibleConnectingLock );
			
			accountUtil.SignIn(HandleSignIn);
			
			// The timeout runs as a coroutine alongside sign-in.
			StartCoroutine( Timeout( 30f ));
		}
		
		private IEnumerator Timeout( float time )
		{
			yield return new UnityEngine.WaitForSeconds( time );
			// If sign-in has already been handled, this does nothing; otherwise it is treated as a
			// failed sign-in.
			if( m_handleSignIn == false )
				HandleSignIn( false );
		}
		
		private void AfterDerive( System.Action<AccountUtil.AuthInfo> callback )
		{
			accountUtil.DeriveAuthInfo( (info) => {
				// first says whether derivation succeeded and second holds the auth info; on
				// failure the caller's callback never runs.
				if( info.first == true ) {
					callback( info.second );
				}
				else {
					Enter<AccountMenuState>();
				}
			});
		}
		
		private void HandleSignIn( bool result )
		{
			// The guard makes this run once, so the locks below are released exactly once to match
			// the two taken on entry.
			if( m_handleSignIn == true ) return;
			m_handleSignIn = true;
			
			lockerControllers.Unlock( PanelBase.GlobalLock );
			lockerControllers.Unlock( SingletonBehaviour<Fade>.Instance.VisibleConnectingLock );
			
			// The branch uses accountUtil.isConnected, not the result argument.
			if( accountUtil.isConnected )
			{
				AfterDerive(( authInfo ) => {
					var api = CheckAccount.Create( authInfo );
					ProcessApi<CheckAccount.Result>( api, HandleCheckAccount );
				});
			}
			else
			{
				Enter<AccountMenuState>();
			}
		}
		
		private void HandleCheckAccount( CheckAccount.Result result )
		{
			if( result.result == CheckAccount.ResultType.NOT_REGISTERED )
			{
				AfterDerive(( authInfo ) => {
					var api = RegisterAccount.Create( authInfo );
					ProcessApi<RegisterAccount.Result>( api, HandleRegisterAccount );
				});
			}
			else
			{
				if( result.userId == manager.loginUserModel.id )
				{
					// Only the matching-account path sets prefs.isConnectedToGameService;
					// registration sets only settings.platform.
					prefs.isConnectedToGameService = true;
					settings.platform = true;
					Enter<AccountMenuState>();
				}
				else TrySwitch( result );
			}
		}
		
		private void HandleRegisterAccount( RegisterAccount.Result result )
		{
			settings.platform = true;
			Enter<AccountMenuState>();
		}
		
		private void TrySwitch( CheckAccount.Result result )
		{
			string message = Msg( Message.Common_msg.AUTH_SWITCH_ACCOUNT_DESCRIPTION, 
				result.name, result.level );
			GameUI.Instance.ShowConfirmPanel( message,
				() => Switch(),
				() => DontSwitch()
			);
		}
		
		private void DontSwitch()
		{
			// Declining signs out of the platform before returning, unlike the Facebook flow,
			// which only returns.
			accountUtil.SignOut();
			Enter<AccountMenuState>();
		}
		
		private void Switch()
		{
			// Auth info is derived again right before the switch request rather than reused from
			// the earlier check.
			AfterDerive(( authInfo ) => {
				var api = SwitchAccount.Create( authInfo );
				ProcessApi<M.AdvancedLoginResponse>( api, HandleSwitch );
			});
		}
		
		private void HandleSwitch( M.AdvancedLoginResponse response, UnityEngine.WWW www )
		{
			manager.SwitchAccount( response, www );
		}
	}
}
