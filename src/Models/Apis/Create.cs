/*
 * Holds the new-user request and a debug request. CreateUser posts the device ID, company and
 * referral company IDs, an agreement flag, three source-attribution strings and a language ID;
 * ChangeTimeScale posts to a debug rename endpoint, carrying the time scale inside the name field.
 */
using UnityEngine;
using President.Networking;
using President;
using President.Models.Defs;

namespace President.Models.Apis
{
    /// <summary>
    /// ユーザー作成リクエスト
    /// </summary>
    [EntryPoint("/users/create")]
    [UseDefaultKey] //認証のキーを使おう
    public class CreateUser : Api<UserCreateResponse>
    {
		/// <summary>
		/// デバイスID
		/// </summary>
		[PostParam("d")]
        protected string m_deviceId;
        
		/// <summary>
		/// 会社ID
		/// </summary>
		[PostParam("companyId")]
		protected int m_companyId;
		
		/// <summary>
		/// どの会社から紹介かのID
		/// </summary>
		[PostParam("recommendationCompanyId")]
		protected int m_recommendationCompanyId;
		
		/// <summary>
		/// Always posted as "1"; neither constructor changes it.
		/// </summary>
		[PostParam("agreement")]
		protected string m_agreement = "1";
		
        [PostParam("fromCode")]
        protected string m_fromCode = string.Empty;

        [PostParam("fromParam")]
        protected string m_fromParam = string.Empty;

        [PostParam("fromAffiliate")]
        protected string m_fromAffiliate = string.Empty;
		
		
		/// <summary>
		/// 言語ID
		/// </summary>
		[PostParam("language")]
		protected string m_language = string.Empty;
		
		/// <summary>
		/// これをコンストラクタとして使っているので、しょうがなく空のコンストラクタを入れる
		/// </summary>
		public CreateUser() {}
		
        public CreateUser(string deviceId, UserFromAttributeData ufa, int companyId, int recommendationId)
        {
            m_deviceId = deviceId;
            // A null ufa leaves the three attribution fields as empty strings rather than null.
            if (ufa != null) {
                m_fromCode = ufa.fromCode;
                m_fromParam = ufa.fromParam;
                m_fromAffiliate = ufa.fromAffiliate;
            }
            m_companyId = companyId;
            m_recommendationCompanyId = recommendationId;
            // Without a language from GameUI the request still goes out, with a logged warning and
            // "en" as the language.
            if (!string.IsNullOrEmpty (GameUI.languageID)) {
                m_language = GameUI.languageID;
            } else {
                Debug.LogWarning ("Warning: User created but language not set.");
                m_language = "en";
            }
        }
	}
	
	/// <summary>
	/// テスト用の時間スケール変更するリクエスト
	/// </summary>
	[DebugEntryPoint("/ajax/users/rename")]
	public class ChangeTimeScale : Api<AssignName.Response>
	{
		/// <summary>
		/// ユーザーネーム
		/// </summary>
		[PostParam("name")]
		protected string m_name;
		
		public ChangeTimeScale(float scale)
		{
			// float.ToString uses the current culture, so a scale of 1.5 is sent as "ts-1.5", or
			// as "ts-1,5" where the decimal separator is a comma.
			m_name = "ts-" + scale.ToString();
		}
	}
}
