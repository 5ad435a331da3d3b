/*
 * Shows the completion screen for a solved happening or a finished hunt, chosen by which Setup
 * overload ran last; the hunt overload clears the model. EnterImpl unlocks the coin displays for
 * happenings, hides the construct button and starts Process. Process loads the bust-up image and
 * an optional title logo, plays a jingle, shows the matching panel and waits until that panel is
 * destroyed. It then grants happening reward stars, restores the grid and enters InGameState.
 * LeaveImpl releases the assets, restores the button, destroys any remaining panel and relocks the
 * coin displays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using President.Grid;
using President.Models;
using President.Models.Defs;

namespace President.App.MainStates
{
	/// <summary>
	/// ハプニング解決(成功)状態
	/// </summary>
	public class HappeningCompleteState : PlayingState
	{
		HappeningModel m_model;
		
		/// <summary>
		/// アセットバンドルの名前
		/// </summary>
		string characterImageFilePath {
			get
			{
				// With a model set, this reads the support staff's effect file; otherwise it reads
				// the value passed to the hunt Setup.
				return m_model == null ? m_characterImageFilePath : m_model.supportStaff.effectFileName;
			}
		}
		
		/// <summary>
		/// 所持するタイトルのアセットバンドルファイル名
		/// </summary>
		string completeTitleAssetName {
			get
			{
				return m_model == null ? m_completeTitleAssetName : m_model.def.completeTitle;
			}
		}
		
		/// <summary>
		/// Remembers whether this state hid the button, so LeaveImpl reactivates only a button that
		/// it hid.
		/// </summary>
		bool isHideConstructButton = false;
		
		Panel m_panel = null;
		AssetHolder assetBustup = null;			/// 立ち絵アセット
		AssetHolder assetTitleLogo = null;		/// タイトルアセット
		
		/// <summary>
		/// アセットバンドルの名前
		/// Setupで上書きできる。
		/// </summary>
		string m_characterImageFilePath;
		
		/// <summary>
		/// 所持するタイトルのアセットバンドルファイル名
		/// Setupで上書きできる。
		/// </summary>
		string m_completeTitleAssetName;
	
		/// <summary>
		/// Used only in the hunt path, where Process reads Count and enumerates it, so it must not
		/// be null there.
		/// </summary>
		List<Reward> m_rewards;
		Reward m_bonus;

		#region Setup

		/// <summary>
		/// 準備
		/// </summary>
		public void Setup(HappeningModel model)
		{
			m_model = model;
		}
		
		/// <summary>
		/// ハント準備
		/// </summary>
		public void Setup(List<Reward> rewards, Reward bonus, string characterImage, string completeTitle)
		{
			m_rewards = rewards;
			m_bonus   = bonus;
			
			m_characterImageFilePath = characterImage;
			m_completeTitleAssetName = completeTitle;
			
			// 他にSetupした場合
			m_model   = null;	
		}
		
		#endregion
		
		/// <summary>
		/// 状態開始
		/// </summary>
		protected override void EnterImpl(){
			base.EnterImpl();
		
			// Only the happening path unlocks the coin displays; LeaveImpl sets both back to false
			// in either case.
			if(m_model != null)
			{
				GameUI.Instance.GetVisibilityController(GameUIElement.Behaviour.COIN).forceUnlocked = true;
				GameUI.Instance.GetVisibilityController(GameUIElement.Behaviour.BCOIN).forceUnlocked = true;
			}
			
			// ハプニング関係の構築ボタンが表示されている場合は非表示とする
			if(GameUI.Instance.ConstructButton.gameObject.activeSelf)
			{
				GameUI.Instance.ConstructButton.gameObject.SetActive(false);
				isHideConstructButton = true;
			}
			
			StartCoroutine(Process());
		}

		/// <summary>
		/// 状態終了
		/// </summary>
		protected override void LeaveImpl(){
			if (assetTitleLogo != null)
			{
				assetTitleLogo.RequestRelease("default");
				assetTitleLogo = null;
			}
			
			if (assetBustup != null)
			{
				assetBustup.RequestRelease("default");
				assetBustup = null;
			}
			
			if (isHideConstructButton)
			{
				GameUI.Instance.ConstructButton.gameObject.SetActive(true);
			}
		
			// Unity's bool conversion treats a destroyed panel as false, so a panel that has
			// already closed is skipped.
			if(m_panel)
			{
				Object.Destroy(m_panel.gameObject);
			}
			
			base.LeaveImpl();
			
			GameUI.Instance.GetVisibilityController(GameUIElement.Behaviour.COIN).forceUnlocked = false;
			GameUI.Instance.GetVisibilityController(GameUIElement.Behaviour.BCOIN).forceUnlocked = false;
		}
		
		/// <summary>
		/// 処理
		/// </summary>
		IEnumerator Process()
		{
			LayerManager.Instance.Push<LayerManager.GUI>();
		
			// The default image is used when characterImageFilePath is null or empty.
			string load = "CB_UI_Full_Chara03_A_001";
			
			// 立ち絵の切り替え
			if(!string.IsNullOrEmpty(characterImageFilePath))
			{
				load = characterImageFilePath;
			}
			
			SpriteRepresentation.SpecialistFull(load).Load((a) => assetBustup = a);
			
			// Polls at each frame end until the Load callback assigns assetBustup.
			while(assetBustup == null)
			{
				yield return new WaitForEndOfFrame();
			}
			
			// タイトルロゴの切り替え
			if(!string.IsNullOrEmpty(completeTitleAssetName))
			{
				// The logo is loaded and waited for only when a name is set; otherwise
				// assetTitleLogo stays null and is passed to the panel as null.
				AssetLocation loc = AssetLocation.TextureBundle("HappeningComplete", completeTitleAssetName, LoadingPriority.MIDDLE);
				SingletonBehaviour<AssetLoader>.Instance.LoadAsset(loc, (AssetHolder ah) => assetTitleLogo = ah, "default");
			
				while(assetTitleLogo == null)
				{
					yield return null;
				}
			}

			// The sound stack pushed here is popped 4 seconds after the panel is shown; the jingle
			// is scheduled with a zero delay.
			Singleton<SoundManager>.I.Push ();
			Main.Instance.InvokeAfterSeconds (0f, () => Singleton<SoundManager>.I.PlaySE ("006_jingle_city_rankup", -1f, 0f, false));
			
			if(m_model != null)
			{
				m_panel = GameUI.Instance.ShowHappeningComplete(m_model, assetTitleLogo, assetBustup.asset as Texture2D);
			}
			else
			{
				List<int> amounts = null;
				
				// amounts stays null without a bonus. Otherwise it matches m_rewards by index: the
				// bonus amount goes where a reward has the same runtime type as the bonus, and 0
				// goes elsewhere. Rewards of types [A, B] with a bonus of type B give [0,
				// bonusAmount].
				if(m_bonus != null)
				{
					amounts = new List<int>(m_rewards.Count);
					foreach(var reward in m_rewards)
					{
						// 報酬計算
						if(reward.GetType() == m_bonus.GetType())
						{
							amounts.Add(m_bonus.GetAmount(Session.current.user));
						}
						else
						{
							amounts.Add(0); 
						}
					}
				}
				
				m_panel = GameUI.Instance.ShowHuntComplete(m_rewards, amounts, assetTitleLogo, assetBustup.asset as Texture2D);
			}
			
			Main.Instance.InvokeAfterSeconds (4.0f, () => Singleton<SoundManager>.I.Pop ());

			// ロゴが消えるまで待つ。
			while(m_panel)
			{
				yield return 0;
			}
			
			// Reward stars are requested from the happening's building only when the happening was
			// supported; hunts grant none here.
			if(m_model != null && m_model.isSupported)
			{
				var building = GridFacade.Instance.Retrieve(m_model.building);
				
				// リワードを付与
				foreach(var reward in m_model.rewards)
				{
					reward.RequestStar(building.transform, Vector3.zero);
				}
			}
			
			// This matches the GUI layer Push at the start of Process.
			LayerManager.Instance.Pop();
			
			GridFacade.Instance.StartNormal();
		
			Enter<InGameState>();
		}
	}
}
