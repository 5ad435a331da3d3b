/*
 * Sign-up reply that holds everything SingleLoginModel holds, plus a public key string read from
 * the field named uh.
 */
using UnityEngine;

/************************************************************
/// 新規登録時に受け取るユーザー情報
************************************************************/

namespace President.Models
{
    // モデル定義
    public class UserCreateResponse : SingleLoginModel
    {
        [SerializableField("uh")]
        public string key;
    }
}
