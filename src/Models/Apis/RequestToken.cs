using System;
using President.Networking;

namespace President.Models.Apis
{
    /// <summary>
    /// 引き継ぎトークン発行リクエスト
    /// </summary>
    [EntryPoint("/registers/create-code")]
    public class RequestToken : Api<RequestToken.Response>
    {
		/// <summary>
		/// APIのレスポンスクラス
		/// </summary>
        public class Response
        {
            /// <summary>
            /// コード
            /// </summary>
            [SerializableField("code")]
            public string code;
			
			/// <summary>
			/// 期限切れ時刻
			/// </summary>
			[SerializableField("expiredAt")]
			public DateTime expireAt;
        }
	}
}
