/*
 * Shows the player's profile: name, comment and passport state from the user model, the invite
 * code as user id, and the multiplayer flag from the session. loading is true from construction
 * until VisitorModelLoadComplete clears it and marks the view dirty.
 */
using President.Models;
using President.Views;
using Message;
using President.Models.Apis;
using UnityEngine;

namespace President.ViewModels
{
		public class ProfileViewModel : BasicViewModel
		{
				public Command OnChangeName;
				public Command OnChangeUserComment;
				public Command OnChangeAvatar;

				private UserModel model;
				private SettingModel settingModel;

		public ProfileViewModel (UserModel userModel, SettingModel settingModel)
				{
						model = userModel;
						this.settingModel = settingModel;
			loading = true;
				}

		public string userId
		{
			get { return settingModel.inviteCode; }
			}

				public string userName
				{
						get { return model.name; }
			}

		public string comment
		{
			get { return model.comment; }
			}

				public bool hasPassport
				{
						get { return model.passport.isSetPassport; }
			}

		public bool isMulti
		{
			get { return Session.current.isMulti; }
			}

		public bool loading{
		get;
		private set;
		}

				public void VisitorModelLoadComplete()
				{
			loading = false;
						SetDirty();
				}
		}
}
