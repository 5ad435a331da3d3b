/*
 * Reply holding the list of visitor entries, each a UserVisitorModel with a passport id and an
 * isNew flag. The list has no initializer, so it is null until loaded.
 */
using UnityEngine;
using System.Collections.Generic;

/************************************************************
/// ユーザーの来客情報
************************************************************/
namespace President.Models
{
    // モデル定義
    public class UserVisitorMinListModel
    {
        /// <summary>
        /// 訪問者のリスト
        /// </summary>
        [SerializableField("visitors")]
        protected List<UserVisitorModel> m_visitors;

        public List<UserVisitorModel> visitors
        {
            get
            {
                return m_visitors;
            }
        }
    }
}
