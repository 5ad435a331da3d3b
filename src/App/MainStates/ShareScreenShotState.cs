/*
 * Captures a screenshot from the grid camera, shows it in a share panel, and passes the user's
 * choice of network to native share calls. The native receiver reports the post result through
 * OnScreenShotShareSNS. On success the state sends a level-up share when a level-up reference was
 * given to Set, and otherwise a screenshot share keyed by the model's lastSwitchDate; it also
 * flags the share-landscape mission. LeaveImpl removes the handler that EnterImpl adds and frees
 * the texture, and closing always returns to InGameState.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using President.Models;
using President.ViewModels;
using Message;
using Error = President.Error;

namespace President.App.MainStates
{
	public class ShareScreenShotState : PlayingState
	{
		/// <summary>
		/// PlayerPrefs key set to "false" once a screenshot-share reward response arrives.
		/// </summary>
		public const string SHARE_SNS_SEND_KEY = "SHARE_SEND";
		/// <summary>
		/// PlayerPrefs key whose saved value is the model's lastSwitchDate.
		/// </summary>
		public const string SHARE_ID_KEY = "SHARE_ID";

		ShareScreenShotViewModel m_viewModel;
		Texture2D m_texture;
		/// <summary>
		/// When non-null, SendShare posts a level-up share instead of a screenshot share.
		/// </summary>
		private Def<Models.Defs.LevelDef>.Ref m_levelUp;
		private ShareScreenShotModel m_model;
		/// <summary>
		/// LevelUpCallback applies index 0 and, if present, index 1, so the list needs at least one
		/// entry on the level-up path.
		/// </summary>
		private List<Reward> m_reward;

		public ShareScreenShotState(){}

		/// <summary>
		/// Call before entering. EnterImpl tolerates a null shareModel, but the screenshot-share
		/// path reads it, so it is required whenever levelUp is null.
		/// </summary>
		public void Set(List<Reward> reward, Def<Models.Defs.LevelDef>.Ref levelUp, ShareScreenShotModel shareModel)
		{
			m_reward = reward;
			m_levelUp = levelUp;
			m_model = shareModel;
		}

		protected override void EnterImpl()
		{
			// テクスチャを作る
			m_texture = SingletonBehaviour<Grid.GridCamera>.Instance.TakeScreensShotTexture2D();

			// The third argument is true only when a model exists and its reward can no longer be
			// received.
			m_viewModel = new ShareScreenShotViewModel(m_reward,false,m_model != null && !m_model.canReceive);
			m_viewModel.OnRequestClose += Close;
			m_viewModel.OnTwitter += OnTwitter;
			m_viewModel.OnFacebook += OnFacebook;
			m_basePanel = panels.Show<PanelShareScreenShot>("ShareScreenShotPanel", m_viewModel);

			// テクスチャをパネルに表示
			(m_basePanel as PanelShareScreenShot).SetTexture(m_texture);

			// Results that arrive after LeaveImpl has unsubscribed are not handled.
			SingletonBehaviour<NativeReceiver>.Instance.OnScreenShotShareSNS += OnShareSNS;
			// Shareが有効だったら次送れないフラグを保存しておく
			if (m_model != null && m_model.canReceive)
			{
				PlayerPrefs.SetString (SHARE_ID_KEY, m_model.lastSwitchDate);
				PlayerPrefs.Save ();
			}
		}

		protected override void LeaveImpl()
		{
			SingletonBehaviour<NativeReceiver>.Instance.OnScreenShotShareSNS -= OnShareSNS;
			// The texture is detached from the panel before it is destroyed, so the panel never
			// holds a destroyed texture.
			if (m_texture != null)
			{
				(m_basePanel as PanelShareScreenShot).RemoveTexture();
				UnityEngine.Object.Destroy(m_texture);
				m_texture = null;
			}
		}

		/// <summary>
		/// If ViewPanelsHide reports that it handled the back action, the state stays; otherwise it
		/// closes.
		/// </summary>
		public override void OnBack()
		{
			if(ViewPanelsHide())
			{
				return;
			}
			Close();
		}


		/// <summary>
		/// If the app package is missing, an install notice is shown instead. The message is filled
		/// with the user name and the population, formatted with group separators (1234567 becomes
		/// "1,234,567").
		/// </summary>
		void OnTwitter()
		{
			if (!Native.Instance.isInstallPackage("com.twitter.android"))
			{
				gameUI.ShowAlertDialog(GameString.GetString(Common_msg.NOTICE_TWITTER_INSTALL), () => { });
				return;
			}
			Native.Instance.shareTwitter(string.Format(GameString.GetString(Common_msg.SHARE_MESSAGE),currentUser.name, string.Format("{0:#,0}", currentUser.population.currentPeople)), m_texture.EncodeToPNG());
		}

		void OnFacebook()
		{
			if (!Native.Instance.isInstallPackage("com.facebook.katana"))
			{
				gameUI.ShowAlertDialog(GameString.GetString(Common_msg.NOTICE_FACEBOOK_INSTALL), () => {});
				return;
			}
			// Unlike the Twitter message, only the user name is passed to the format.
			Native.Instance.shareFacebook(string.Format(GameString.GetString(Common_msg.SHARE_MESSAGE),currentUser.name), m_texture.EncodeToPNG());
		}

		void OnShareSNS(bool success)
		{
			if (success)
			{
				SendShare();
			}
			else
			{
				gameUI.ShowAlertDialog (GameString.GetString (Common_msg.SHARE_POST_FAILED), () => {});
			}
		}

		void SendShare()
		{
			if (m_levelUp != null)
			{
				HttpManager.I.ShareLevelUp(m_levelUp.id,LevelUpCallback);
			}
			else
			{
				HttpManager.I.ShareScreenShot(m_model.lastSwitchDate, ShareRewardCallback);
			}
			if (Session.current.missions != null)
			{
				Session.current.SetFlgShareLandscape();
				Session.current.missions.CheckCondition<ShareLandscapeCondition>();
			}
		}

		/// <summary>
		/// The session's share model is replaced with the response model only when the dialog is
		/// dismissed, just before closing.
		/// </summary>
		void ShareRewardCallback( Models.Apis.ShareRewardResponse response)
		{
			if (m_model.canReceive)
			{
				++currentUser.notice;
			}
			gameUI.ShowAlertDialog (GameString.GetString (Common_msg.SHARE_POST_SUCCESS), () => {
				Session.current.shareScreenShotModel = response.model;
				Close();
			});
			PlayerPrefs.SetString (SHARE_SNS_SEND_KEY, "false");
		}

		void LevelUpCallback(None none)
		{
			m_reward[0].Apply(currentUser);
			if(m_reward.Count > 1)
			{
				m_reward[1].Apply(currentUser);
			}
			gameUI.ShowAlertDialog("Level投稿成功(テストメッセージ)", () => {Close();});
		}

		void Close()
		{
			Enter<InGameState>();
		}
	}
}
