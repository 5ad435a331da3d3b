/*
 * Called when layout editing begins: it posts how many items are currently placed and which area
 * is being edited, and reads back a LayoutStartModel.
 */
using UnityEngine;
using President.Networking;
using President;
using President.Models.Defs;
using President.Models.Apis.Responses;

namespace President.Models.Apis
{
    /// <summary>
    /// レイアウトを開始時に呼び出すAPI
    /// </summary>
	[EntryPoint("/user-layout/start")]
	public class LayoutStart : Api<LayoutStartModel>
	{		
        /// <summary>
        /// 現在配置している総数
        /// </summary>
        [PostParam("totalCount")]
		private int m_totalCount;

        public int totalCount
        {
			get {
                return m_totalCount;
			}
			set {
                m_totalCount = value;
			}
        }

        /// <summary>
        /// エリアのID
        /// </summary>
        [PostParam("areaId")]
		private Def<AreaDef>.Ref m_area;

        /// <summary>
        /// Posted as areaId through a definition reference rather than a plain number.
        /// </summary>
        public Def<AreaDef>.Ref area
        {
			get {
                return m_area;
			}
			set {
                m_area = value;
			}
        }
	}
}
