/*
 * One visitor entry: the visitor's passport id, stored as XorInt and read or written as int, and
 * an isNew flag. Both values have setters, so either can be changed locally after loading, for
 * example by setting isNew to false, without another request.
 */
using UnityEngine;

/************************************************************
/// ユーザーの来客情報
************************************************************/
namespace President.Models
{
    // モデル定義
    public class UserVisitorModel
    {
        [SerializableField("targetPassportId", "VisitorのパスポートID")]
        protected XorInt m_passportId;

        public int passportId
        {
            get
            {
                return m_passportId;
            }
            set
            {
                m_passportId = value;
            }
        }

        /// <summary>
        /// 未読か
        /// bool型
        /// </summary>
        [SerializableField("isNew", "まだ見たことないかどうか")]
        protected bool m_isNew;

        /// <summary>
        /// x の isNew
        /// </summary>
        public bool isNew
        {
            get
            {
                return m_isNew;
            }

            set
            {
                m_isNew = value;
            }
        }

    }
}
