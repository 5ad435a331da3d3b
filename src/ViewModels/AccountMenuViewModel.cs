/*
 * Supplies the account menu's texts and flags from the user, setting and player-prefs models it is
 * given, and exposes commands for device transfer, platform login and Facebook login that the view
 * raises. Service names are filled into message templates at read time, so each read reflects the
 * current auth service.
 */
using President.Models;

namespace President.ViewModels
{
	/// <summary>
	/// アカウントメニューの生成管理用ビューモデル
	/// </summary>
	public class AccountMenuViewModel : BasicViewModel
	{
		/// <summary>
		/// Models passed in by the constructor; every getter reads them on each access rather than
		/// caching values.
		/// </summary>
		UserModel m_user;
		SettingModel m_setting;
		PlayerPrefsModel m_prefs;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public AccountMenuViewModel (UserModel userModel, SettingModel settingModel, PlayerPrefsModel prefs)
		{
			m_user = userModel;
			m_setting = settingModel;
			m_prefs = prefs;
		}

		/// <summary>
		/// 引継ぎ機能呼びだし
		/// </summary>
		public event Command OnRegisterDevice;
		/// <summary>
		/// ログイン機能呼びだし
		/// </summary>
		public event Command OnRegisterPlatform;
		/// <summary>
		/// FBログイン機能呼びだし
		/// </summary>
		public event Command OnRegisterFacebook;

		/// <summary>
		/// FB連携が可能か？
		/// </summary>
		public bool FBEnabled {
			// Facebook linking is offered only while the current session has not disabled Facebook
			// login.
			get { return !Session.current.disableFb.login; }
		}
		/// <summary>
		/// ユーザーID
		/// </summary>
		public int userId {
			get{ return m_user.id; }
		}


		#region 各エリア情報
		/// <summary>
		/// タイトル
		/// </summary>
		public string title {
			get{ return GameString.GetString(Message.Common_msg.ACCOUNT_MENU_TITLE); }
		}

		/// <summary>
		/// パブリックアカウント紐付け情報表示
		/// </summary>
		public string platformAccountRegistration {
			get{ 
				var msg = GameString.GetString (Message.Common_msg.AUTH_REGISTER_PLATFORM); 
				return string.Format(msg, AccountUtil.GetAuthServiceName());
			}
		}

		/// <summary>
		/// パブリックアカウント紐付け済み情報表示
		/// </summary>
		public string platformAccountRegistrationOn {
			get{
				var msg = GameString.GetString (Message.Common_msg.AUTH_REGISTER_PLATFORM_ON);
				return string.Format (msg, AccountUtil.GetAuthServiceName ());
			}
		}

		/// <summary>
		/// FB紐付け情報表示
		/// </summary>
		public string facebookRegistration {
			get{ return GameString.GetString (Message.Common_msg.AUTH_REGISTER_FACEBOOK); }
		}

		/// <summary>
		/// プラットフォーム紐づけ済み
		/// </summary>
		public bool platformRegistered {
			get{
				// Both the setting flag and the locally stored connection flag must be true; if
				// either is false the platform counts as not linked.
				return m_setting.platform && m_prefs.isConnectedToGameService;
			}
		}

		/// <summary>
		/// FB紐づけ済み
		/// </summary>
		public bool fbRegistered {
			get{ 
				return m_setting.facebook && m_prefs.isConnectedToFacebook;
			}
		}

		/// <summary>
		/// 登録済みメッセージ
		/// </summary>
		public string registeredMessage {
			get {
				var msg = string.Empty; 
				// Google and Facebook account types get their own message; any other type falls
				// back to the generic registered message.
				switch (m_setting.accountType){
				case AccountType.GOOGLE:
					msg = GameString.GetString( Message.Common_msg.ACCOUNT_MENU_REGISTERED_GOOGLE);
					break;
				case AccountType.FACEBOOK:
					msg = GameString.GetString( Message.Common_msg.ACCOUNT_MENU_REGISTERED_FACEBOOK);
					break;
				default:
					msg = GameString.GetString( Message.Common_msg.ACCOUNT_MENU_REGISTERED);
					break;
				
				}
				return msg;
			}
		}
		#endregion
	}
}
