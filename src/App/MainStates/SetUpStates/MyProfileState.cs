/*
 * Shows the player's own profile, built from the login user model and settings. Name, avatar and
 * comment edits are routed to their input states. If a passport is set, a visitor is loaded
 * asynchronously, and the view model and panel are notified when it is done. Closing runs the
 * static OnCloseAction when one is set, otherwise it returns to setup.
 */
using President.Grid;
using President.Models;
using President.ViewModels;

namespace President.App.MainStates.SetUpStates
{
	/// <summary>
	/// 設定のうち、自分のプロフィール
	/// </summary>
	public class MyProfileState : Base
	{
		protected override void EnterImpl()
		{
			// This assumes the current login model is a PlayingLoginModel, because ld.setting is
			// read without a null check.
			var ld = manager.currentLoginModel as PlayingLoginModel;
			
			m_viewModel = new ProfileViewModel( manager.loginUserModel, ld.setting );
			m_viewModel.OnRequestClose += OnClose;
			m_viewModel.OnRequestBack += OnClose;
			m_viewModel.OnChangeName += OnChangeName;
			m_viewModel.OnChangeAvatar += OnChangeAvatar;
			m_viewModel.OnChangeUserComment += OnChangeUserComment;
			
			var panel = panels.Show<PanelMyProfile>( "ProfilePanel", m_viewModel );
			SetVisitor(panel, manager.loginUserModel);
		}
		
		public override void OnBack() { OnClose(); }

		private void SetVisitor(PanelMyProfile panel, UserModel model)
		{
			if(model.passport.isSetPassport == true)
			{	Visitor v = Visitor.Create( model.passport, (_visitor, _holder, _error) => { 
					m_viewModel.VisitorModelLoadComplete( );
					panel.VisitorLoadComplete( );
				});
				panel.SetVisitor( v );
			}
		}

		private void OnChangeName()
		{
			Enter<InputNameState>();
		}
		
		private void OnChangeUserComment()
		{
			Enter<InputUserCommentState>();
		}

		private void OnClose()
		{
			if(OnCloseAction != null)
			{
				OnCloseAction.Invoke();
				return;
			}
			Enter<SetUpState>();
		}

		private void OnChangeAvatar()
		{
			Enter<InputPassportState>();
		}

		/// <summary>
		/// Static, so it is shared by all instances and stays set until something reassigns it.
		/// </summary>
		public static Command OnCloseAction = null;
		ProfileViewModel m_viewModel;
	}
}
