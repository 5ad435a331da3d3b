/*
 * Builds the ranking list request and describes its response. The constructor turns an enum, a
 * bool and an optional company into the int post parameters type, lastWeek and companyId. page
 * starts at 1, and each parameter can still be changed through its setter before the call. The
 * response carries the ranked users, an end time, a banner, and an optional player rank and DP.
 */
using President.Models.Defs;
using President.Networking;
using System;
using System.Collections.Generic;

namespace President.Models.Apis {

    [EntryPoint("/ranking/list")]
    public class PlayerRankingAllList : Api<PlayerRankingAllList.Response> {
        /// <summary>
        /// Values are 1, 2 and 3; the constructor sends them as type.
        /// </summary>
        public enum Type { ALL = 1, COMPANY, FRIEND }

        [PostParam("type")]
        protected int m_type;
        public int type { get { return m_type; } set { this.m_type = value; } }

        [PostParam("companyId")]
        protected int m_companyId;
        public int companyId { get { return m_companyId; } set { this.m_companyId = value; } }

        [PostParam("page")]
        protected int m_page = 1;
        public int page { get { return m_page; } set { this.m_page = value; } }

        [PostParam("lastWeek")]
        protected int m_lastWeek;
        public int lastWeek { get { return m_lastWeek; } set { this.m_lastWeek = value; } }

        public PlayerRankingAllList(Type type, bool lastWeek, CompanyDef company = null) {
            this.m_type = (int)type;
            // true is sent as 1 and false as 0.
            this.m_lastWeek = lastWeek ? 1 : 0;
            // Without a company, companyId is sent as 0.
            this.m_companyId = (company != null) ? company.id : 0;
        }

        public class Response {

            [SerializableField("userRankingList")]
            public List<UserRankModel> users;

            [SerializableField("endAt")]
            public DateTime endAt;

            [SerializableField("banner")]
            public BannerModel banner;

            [SerializableField("playerRank", "ランク"), Optional] public XorInt playerRank;
            [Optional, SerializableField("playerPoint", "DP")] public XorInt playerPoint;
        }

        public class BannerModel {

            [SerializableField("path")]
            protected String m_image;
            public SpriteRepresentation image {
                get {
                    // A null or empty path yields null instead of a sprite, so callers must handle
                    // null.
                    return string.IsNullOrEmpty(m_image) ? null : SpriteRepresentation.Common(m_image);
                }
            }
        }

    }

}
