/*
 * Backs the performance settings screen: reads current values from the player prefs kept by the
 * base class and turns view input into events for outside handlers to apply. Slider handlers clamp
 * their value to 0..1 before raising an event, while toggle handlers raise a parameterless event
 * and then mark the view dirty so it rereads the getters.
 */
using System;
using UnityEngine;
using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
	/// <summary>
	/// パフォーマンスの設定
	/// </summary>
	public class AdvancedSettingsViewModel : SetUpViewModel
	{
		
		public AdvancedSettingsViewModel (PlayerPrefsModel prefs) : base (prefs, null, true)
		{
		}

		/// <summary>
		/// バッテリのセーブモード変更
		/// </summary>
		public event Action<float> OnChangeSavePower;
		
		/// <summary>
		/// メモリのセーブモード変更
		/// </summary>
		public event Action<float> OnChangeSaveMemory;
		
		/// <summary>
		/// エフェクトをオフにする
		/// </summary>
		public event Action OnChangeHideAreaEffect;
	
		/// <summary>
		/// シェア用スクリーンショットの自動保存をオフにする
		/// </summary>
		public event Action OnChangeHideShareCamera;  
		
		/// <summary>
		/// 画質が変更された場合
		/// </summary>
		public event Action OnChangeVisualControl;

		/// <summary>
		/// レベルアップのバルーン表示変更
		/// </summary>
		public event Action OnChangeShowLevelUpBalloon;

		/// <summary>
		/// 連続建築機能
		/// </summary>
		public event Action OnChangeEnableBuildContinuously;

		protected void OnSavePowerRate(object value){
			// The boxed value must be a float, or the unbox cast throws; Mathf.Clamp01 then limits
			// it, so 1.4 becomes 1 and -0.2 becomes 0.
			var _powerRate = (float)value;
			_powerRate = Mathf.Clamp01 (_powerRate);
			OnChangeSavePower.SafeInvoke (_powerRate);
		}
		
		/// <summary>
		/// Same clamping as the power rate; neither slider handler calls SetDirty, so the view is
		/// not refreshed by them.
		/// </summary>
		protected void OnSaveMemory(object value){
			var _savePower = (float)value;
			_savePower = Mathf.Clamp01 (_savePower);
			OnChangeSaveMemory.SafeInvoke (_savePower);
		}
		
		protected void OnHideAreaEffect(object value){
			// The event carries no new value; SetDirty runs after it so the view rereads the
			// getters once the handlers have run.
			OnChangeHideAreaEffect.SafeInvoke ();
			SetDirty ();
		}
		
		protected void OnHideShareCamera(object value){
			OnChangeHideShareCamera.SafeInvoke ();
			SetDirty ();
		}
		
		protected void OnVisualControl(object value){
			OnChangeVisualControl.SafeInvoke ();
			SetDirty ();
		}
		
		protected void OnShowLevelUpBalloon(object value) {
			OnChangeShowLevelUpBalloon.SafeInvoke();
			SetDirty();
		}

		protected void OnEnableBuildContinuously(object value) {
			OnChangeEnableBuildContinuously.SafeInvoke();
			SetDirty();
		}

		/// <summary>
		/// 消費電力モードの倍率
		/// </summary>
		public float savePowerRate {
			get{ return m_playerPrefs.SavePowerRate; }
		}
		
		/// <summary>
		/// メモリのモード倍率
		/// </summary>
		public float saveMemoryRate {
			get{ return m_playerPrefs.SaveMemoryRate; }
		}
		
		/// <summary>
		/// エフェクト
		/// </summary>
		public bool isHideAreaEffect {
			// Inverted: true means area effects are shown, the opposite of the stored
			// HideAreaEffect flag.
			get{ return !m_playerPrefs.HideAreaEffect; }
		}
		
		/// <summary>
		/// シェア用スクリーンショットの自動保存オンオフ
		/// </summary>
		public bool isHideShareCamera {
			// Also inverted: true while hideShareCamera is false.
			get{ return !m_playerPrefs.hideShareCamera; }
		}
		
		/// <summary>
		/// ビジュアル
		/// </summary>
		public bool isHighVisual {
			get{ return m_playerPrefs.isHighVisual; }
		}

		/// <summary>
		/// レベルアップのバルーン表示
		/// </summary>
		public bool isShowLevelUpBalloon {
			get { return m_playerPrefs.viewLevelUpBalloon; }
		}

		/// <summary>
		/// 連続建築機能
		/// </summary>
		public bool isEnableBuildContinuously {
			get { return m_playerPrefs.enableBuildContinuously; }
		}
		
		/// <summary>
		/// ビジュアル設定が有効か
		/// </summary>
		public bool enableHighVisualSetting {
			get{ 
				// The high-visual option is available only when low-quality assets are enabled and
				// the device is not classed as a lower device.
				return ConstantsDef.Instance.enableLowQualityAsset && !LODManager.Instance.isLowerDevice; 
			}
		}
		
		/// <summary>
		/// カメラ設定が有効か
		/// </summary>
		public bool enableCameraSetting{
			// False when the session has no share-screenshot model, otherwise follows its enable
			// flag.
			get{ return Session.current.shareScreenShotModel != null && Session.current.shareScreenShotModel.enable; }
		}
	}
}
