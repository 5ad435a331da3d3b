/*
 * Shared base for friend list screens that handles follow, gift, visit, attack and block actions
 * on a chosen user. Updating or removing list entries is left to subclasses through UpdateFollow
 * and RemoveUser. Visit and attack first check whether the user carries a version the app is not
 * compatible with, and in that case they raise OnIncompatibleVersion and stop.
 */
using System;
using System.Linq;
using President.App;
using President.App.MainStates;
using President.Grid;
using Message;
using President.Models;
using President.Models.Defs;
using Message;
using President.Tutorial;
using President.Views;

namespace President.ViewModels
{
	public abstract class FriendViewModel : BasicViewModel
	{
		public event Action OnIncompatibleVersion;

		/// <summary>
		/// True from a follow request until its callback, when UpdateFollow receives the returned
		/// user.
		/// </summary>
		public bool isLoading { get; protected set; }

		public void OnSetFollow(UserViewModel user, bool follow)
		{
			isLoading = true;
			UserRelationshipModel.SetFollow(user.model.id, follow, OnFollowComplete);
		}

		void OnFollowComplete(FriendUserModel model)
		{
			isLoading = false;

			UpdateFollow(model);
		}

		protected abstract void UpdateFollow(FriendUserModel model);

		public void OnGift(UserViewModel user)
		{
			var items = new ItemListViewModel(GridFacade.Instance.currentUser);
			var panel = PanelManager.Instance.Show<PanelProductSelect>("ProductSelectPanel", items);
			panel.OnSelect = OnProductSelect;
			// The id is kept for OnProductSelect, which the panel calls once the player picks an
			// item.
			m_selectUserId = user.model.id;
		}

		int m_selectUserId;
		void OnProductSelect(ItemModel model)
		{
			global::Singleton<HttpManager>.I.PresentItem(m_selectUserId, model.item.id, user =>
			{	
				// After the server accepts the gift, one of the item is removed from local stock
				// and gift missions are advanced by one.
				GridFacade.Instance.currentUser.items.Sub(model.item, 1);
				global::President.Models.Session.current.user.missions.CheckCondition<global::President.Models.SendGiftCondition>( model, 1);
			});
		}
		

	

		public void OnVisit(UserViewModel user)
		{
			var version = user as IHasCompatibleVersion;
			if(version != null && VersionContext.IsApplicationCompatibleWith(version.compatibleVersion) == false) {
				ActionExtensions.SafeInvoke(OnIncompatibleVersion);
				return;
			}

			StateExtensions.State(SingletonBehaviour<Main>.Instance).Enter<VisitFriendConnectionState>(delegate( VisitFriendConnectionState  s) {
				s.SetUserModel( user.model,false,false);
			});
			// The visit is recorded for missions only when mission data is loaded.
			if (Session.current.missions != null) {
				global::President.Models.Session.current.SetFlgVisitFriendTown();
				Session.current.missions.CheckCondition<VisitFriendCondition> (null, 1);
			}
		}

		bool isStartedAttackTutorial = false;

		public void OnAttack(UserViewModel user)
		{
			// Set once the attack tutorial starts. After that, attack taps on this instance return
			// at once.
			if (isStartedAttackTutorial)
				return;

			var version = user as IHasCompatibleVersion;
			if(version != null && VersionContext.IsApplicationCompatibleWith(version.compatibleVersion) == false) {
				ActionExtensions.SafeInvoke(OnIncompatibleVersion);
				return;
			}
			// Until the attack unlock scene is finished, tapping attack runs the attack tutorial
			// and closes the open panel instead of attacking.
			if (Models.Defs.SceneDef.Get ("TUTORIAL_ATTACK_UNLOCK_INSTRUCTION").IsFinish (Models.Session.current.user) == false) {
				var instructions = global::President.Models.SerializableAsset<Instructions>.Get ("TUTORIAL_ATTACK_INSTRUCTION");
				TutorialController.Instance.ExecuteTutorial(instructions);
				isStartedAttackTutorial = true;
				PanelManager.Instance.HideShowingPanel (null);
				return;
			}

			// At least one attacker item with a positive count is needed before entering the rival
			// city confirmation state.
			if( Session.current.user.items.GetAttackers().Any( a=>a.count>0)==false){
				var message = GameString.GetString( Message.Common_msg.HAVE_NO_ATTACKER);
				GameUI.Instance.ShowAlertDialog( message, ()=>{});
				return;
			}

			StateExtensions.State(SingletonBehaviour<Main>.Instance).Enter<ConfirmGoToRivalCityState>(s => s.SetUp(user.userId));
		}

		public void OnShowResources(UserViewModel userViewModel)
		{
			//ユーザー収穫可能リソースモーダルを表示
			PanelManager.Instance.Show<BasicPanel>("CollectableResourcesPanel", new UserViewModel(userViewModel.model));
		}

		public void OnRequestBlock(UserViewModel model)
		{
			// Blocking asks for confirmation first, and the entry is removed only after the server
			// replies without error.
			var windows = PanelManager.Instance.Show<PanelGeneralConfirm>("GeneralConfirmPanel", p => {
				p.message = string.Format(GameString.GetString(Message.Common_msg.CONFIRM_BLOCK), model.name);
				p.OnOk += () => {
					var request = new Models.Apis.Block(model.userId);
					request.Request((e, friendModel) => {
						if(e.hasError) {

							GameUI.Instance.ShowAlertDialog(e.message, () => {});

							return;
						}
						RemoveUser(model);
					});
				};
			});
		}

		public void OnRequestCancelBlock(UserViewModel model) {
			// The flag stops a second cancel request while one is pending. It is cleared on both
			// error and success.
			if (cancelRequest == false) {
				cancelRequest = true;
				var request = new Models.Apis.CancelBlock (model.userId);
				request.Request ((e, friendModel) => {
					if (e.hasError) {
						GameUI.Instance.ShowAlertDialog (e.message, () => {
						});
						cancelRequest = false;
						return;
					}
				
					var message = string.Format (GameString.GetString( Message.Common_msg.CONFIRM_CANCELBLOCK), model.name);
					GameUI.Instance.ShowAlertDialog (message, () => {
					});
					RemoveUser (model);
					cancelRequest = false;
				});
			}
		}

		private bool cancelRequest=false;

		/// <summary>
		/// ブロック解除、ブロックなどでリストから名前を消す
		/// </summary>
		protected abstract void RemoveUser(UserViewModel model);
	}
}
