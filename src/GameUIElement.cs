using UnityEngine;
using System.Collections;

public class GameUIElement : MonoBehaviour {
	/// <summary>
	/// Values are persisted as integers through the serialized field, so explicit numbers (4, 27)
	/// must stay fixed; inserting a member shifts every later value.
	/// </summary>
	public enum Behaviour
	{
		NONE = 0,
		BTN_BUILD,		// 建築
		BTN_MISSION,	// ミッション
		BTN_ITEM = 4,		// アイテム
		BTN_EDIT,		// 編集
		BTN_CONFIG,		// 設定
		STORAGE,		// 資材
		STATUS,			// ステータス
		COIN,			// コイン
		GOLD,			// ルミナス
		PEOPLE,			// 人口
		BTN_PRESENT,	// プレゼントボタン
		ELECTRICITY,	// 電力
        WATER,		    // 水
		BTN_RESULT_BACK,	// リザルト(帰還する)
		BTN_MAP,			// MAPポップアップを開く
		PVP_INFO,			// PvP情報
		BTN_BUYOUT_VIEW,	// バイアウトページ
		PVP_LOG,		// バトルログ
		BUILDING_INFO_RELEASE,	// 建物情報(保管庫解放ボタン)
		BTN_VIEW,		// ビューモード
		BUYOUT_WINDOW,	// バイアウトのページ
		BTN_SLIDE,		// 左右スライドメニュー
		MULTI_STORAGE,		// マルチ資材
		MULTI_PLACEMENT,	// マルチ設置物
		BTN_PVP = 27,		// PvPボタン
		ACTIVESKILL_WINDOW,	// アクティブスキルウィンドウ
		PVP_TIME,		// PvPタイマー
		BTN_HOME,			// HOMEボタン
		BCOIN,				// ビットコイン
		BTN_FOLLOW,			// フォローボタン
		BTN_UNFOLLOW,		// フォロー解除ボタン
		CHAT_WINDOW,		// チャットのページ
        MODE_MOVE,          // 移動モードのUI群
		BTN_PICTURE,		// 写真モードボタン
		THANK_YOU,			// お礼のページ
		MODE_EDIT,			// 編集モードのUI群
		BTN_CAMERA,			// カメラボタン
		EXTEND,				// 拡張メニュー
		BTN_HELP_PVP,		// フォロー候補
		ATTACK_ELEMENTS,		// 攻撃時のステータス等
		BTN_ATTACK,			// 攻撃開始ボタン
		BTN_SHORTEN_COIN,			// 攻撃時のコイン増減
		SHIELD_INFO,			// シールド情報
		BTN_RANKING,			// ランキング
		END,
	};
	
	[SerializeField] private Behaviour m_behaviour;
	
	public static President.Locker AnimatingLock
	{
		get
		{
			return President.Views.PanelManager.Instance.ElementAnimatingLock;
		}
	}
	
	private bool m_visible;
	
	public Behaviour behaviour { get{ return this.m_behaviour; } }
	
	private void OnEnable()
	{
		// Re-enabling reapplies the last requested state instantly, so a change made while
		// inactive is not lost and does not animate or take the lock.
		this.Process(this.m_visible, true);
	}
	
	public void Process(bool visible)
	{
		this.Process( visible, false );
	}
	
	// 表示状態を反映する
	public void Process(bool visible, bool immediate )
	{
		// A non-immediate change holds the shared animation lock for one second; inactive objects
		// skip it because nothing will animate.
		if( !immediate && this.gameObject.activeInHierarchy ) {
			// The coroutine runs on PanelManager rather than this object, so the unlock still
			// happens if this element is disabled mid-lock.
			President.Views.PanelManager.Instance.StartCoroutine( this.LockAnimating() );
		}
		
		// Stored before the components are touched so OnEnable can replay it.
		this.m_visible = visible;
		
		// StorageButtonsの処理
		var storage = this.GetComponent<President.Game.StorageButtons>();
		if( storage != null ) {
			if( visible ) {
				storage.Show( immediate, true );
			} else {
				storage.Hide( immediate );
			}
		}
		
		// UIObjectの処理
		var uiObject = GetComponent<UIObject>();
		if (uiObject != null)
		{
			if (visible)
			{
				uiObject.Open(immediate);
			}
			else
			{
				uiObject.Close(immediate);
			}
		}
	}
	
	private IEnumerator LockAnimating()
	{
		AnimatingLock.Lock();
		// Overlapping calls each lock and unlock once, so the lock is held until the last
		// one-second window ends, provided the locker counts.
		yield return new WaitForSeconds(1f);
		AnimatingLock.Unlock();
	}
}
