/*
 * Base class for login states. Enter clears the time-adjust mask, locks the current session and
 * starts loading the transportation sprite; Leave releases that sprite. OnLogin handles a login
 * reply. On error it defers to ProcessError and then OnCompleteError. On success it tries
 * push-token registration, keeps the model on the manager, and then either shows an update dialog
 * or calls the subclass's Forward. LoginState<T> exposes the kept model cast to T.
 */
using System;
using President.Models;
using President.ViewModels;

namespace President.App.MainStates
{
	public abstract class LoginState : Base
	{
		protected AssetHolder transportationImageHolder;

		protected LoginState()
		{
		}

		protected virtual SpriteRepresentation transportationImage { 
			get { return SpriteRepresentation.Common("AirPlane001"); }
		}

		protected abstract void Forward();

		protected virtual void OnLogin(Error error, LoginModel model)
		{
			if (error.hasError)
			{
				ProcessError(error, e=>{
					OnCompleteError(true, error);
				});
			}
			else
			{

				// Token failures are only logged, so the login still goes on to keep the model and
				// forward.
				try
				{
					if (ShouldRegisterToken())
					{
						RegisterAndSendToken();
					}
				}
				catch (Exception e)
				{
					ExceptionDebugger.DetectUnsupportedException(e);
					logger.Error("failed to get token");
				}

				// LoginModelを保持
				manager.AcquireLoginModel( model );
				
				// With an update message, OK opens the store URL and Cancel continues with
				// Forward. The dialog does not hide itself, so OK alone never leaves this state.
				if (!string.IsNullOrEmpty(model.updateMessage))
				{
					var paneltutorial = panels.Show<PanelGeneralConfirm>("GeneralConfirmPanel");
					paneltutorial.OnOk += (() => {
						UnityEngine.Application.OpenURL(Env.StoreUrl);
					});
					paneltutorial.OnCancel += (() => {
						this.Forward();
					});
					paneltutorial.message = model.updateMessage;
					paneltutorial.dontHideAutomatically = true;
				} else {
					Forward();
				}
			}
		
		}

		/// <inheritdoc />
		public override void Enter ()
		{
			base.Enter ();

			SetTimeAdjustMask();

			if (Session.current != null)
			{
				Session.current.Lock();
			}

			transportationImage.Load(x => { transportationImageHolder = x; });
		}

		protected virtual void SetTimeAdjustMask()
		{
			SingletonBehaviour<Networking.ApiRequester>.Instance.ClearTimeAdjustMask();
		}

		/// <inheritdoc />
		public override void Leave ()
		{
			if (transportationImageHolder != null)
			{
				transportationImageHolder.RequestRelease ("default");
			}
		}

		protected virtual bool ShouldRegisterToken()
		{
			return true;
		}

		protected virtual void OnCompleteError(bool flag, Error error)
		{

		}

		/// <inheritdoc />
		public override void OnBack ()
		{
		}

		void RegisterAndSendToken()
		{
			SingletonBehaviour<NativeReceiver>.Instance.OnReceiveRegistrationId += HandleRegistration;
			NetworkNative.createRegistrationId();
		}
		
		void HandleRegistration(string id)
		{
			// The handler unsubscribes first, so each RegisterAndSendToken call sends at most one
			// token request.
			SingletonBehaviour<NativeReceiver>.Instance.OnReceiveRegistrationId -= HandleRegistration;
			var req = new President.Models.Apis.SetUp.RegisterPushToken(id);
			req.Request((e, res) => {
				if (e.hasError)
				{
					logger.Error("failed to register token");
				}
			});
		}

		protected UnityEngine.YieldInstruction WaitLoadingImage()
		{
			// The wait completes once the sprite load started in Enter has stored its holder.
			return UnityUtils.WaitUntil(this, ()=> { return transportationImageHolder != null; });
		}
	}

	public abstract class LoginState<T> : LoginState where T : LoginModel
	{
		protected LoginState()
		{
		}

		/// <summary>
		/// This is null when no model is kept or the kept model is not a T.
		/// </summary>
		protected T loginModel { get { return manager.currentLoginModel as T; } }
	}
}
