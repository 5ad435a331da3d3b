/*
 * One user entry as held by the friend, search and ranking models. It covers id, name, company,
 * area, comment, follow and follower flags, level, online state, happening, compatible version,
 * passport, region, rating and placed buildings, and most of these are read-only after loading.
 * SetFollow sends a follow or unfollow request through HttpManager.I and passes the returned
 * FriendUserModel to the callback; after a follow, it also runs the current session's
 * FollowCondition mission check. UpdateFollow overwrites the two flags locally and calls Emit so
 * OnEvent subscribers can react.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace President.Models
{
    // モデル定義
    public class UserRelationshipModel : IMinimumUserModel, IUserRelationshipModel, IHasCompatibleVersion
    {
        /// <summary>
        /// userのid
        /// </summary>
        [SerializableField("id", "ユーザーのID")]
        protected XorInt m_id;

        /// <summary>
        /// x の id
        /// </summary>
        public int id
        {
            get
            {
                return m_id;
            }
            set
            {
                m_id = value;
            }
        }

        /// <summary>
        /// ユーザー名
        /// </summary>
        [SerializableField("name", "ユーザーの名前")]
        protected string m_name;

        /// <summary>
        /// x の name
        /// </summary>
        public string name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
            }
        }

        [SerializableField("companyId")]
        [TemporaryOptional]
        protected Def<Defs.CompanyDef>.Ref m_company;

        public Defs.CompanyDef company
        {
            get
            {
                // Resolves the stored reference through Value on each read.
                return m_company.Value;
            }
        }

        /// <summary>
        /// この人のエリアID
        /// </summary>
        [SerializableField("areaId", "areaId")]
        [Optional]
        private XorInt m_areaId;

        /// <summary>
        /// この人のエリア
        /// </summary>
        public int areaId
        {
            // Read-only here. Apart from loaded data, only the three-argument constructor sets it,
            // with a default of 1.
            get
            {
                return m_areaId;
            }
        }

        /// <summary>
        /// コメント
        /// </summary>
        [SerializableField("comment", "コメント")]
        [Optional]
        protected CommentModel m_comment;

        /// <summary>
        /// コメント
        /// </summary>
        public string comment
        {
            get
            {
                // The CommentModel field is returned where a string is expected, so CommentModel
                // must convert implicitly to string.
                return m_comment;
            }
        }

        /// <summary>
        /// トモダチかどうか
        /// </summary>
        [SerializableField("follow", "フォローしているか")]
        [Optional]
        protected bool m_follow;

        /// <summary>
        /// あなたを知っている
        /// </summary>
        [SerializableField("follower", "フォローされているか")]
        [Optional]
        protected bool m_follower;

        /// <summary>
        /// x の levelId
        /// </summary>
        [SerializableField("levelId", "")]
        [Optional]
        protected XorInt m_level;

        /// <summary>
        /// トモダチかどうか
        /// </summary>
        public bool follow
        {
            get
            {
                return m_follow;
            }
        }

        /// <summary>
        /// あなたを知っている
        /// </summary>
        public bool follower
        {
            get
            {
                return m_follower;
            }
        }

        /// <summary>
        /// x の levelId
        /// </summary>
        public int level
        {
            get
            {
                return m_level;
            }
        }

        /// <summary>
        /// オンラインかどうか
        /// </summary>
        [TemporaryOptional]
        [SerializableField("isOnline", "オンラインかどうか")]
        protected bool m_isOnline;

        /// <summary>
        /// x の isOnline
        /// </summary>
        public bool isOnline
        {
            get
            {
                return m_isOnline;
            }
        }

        /// <summary>
        /// ユーザーのハプニング情報
        /// </summary>
        [SerializableField("happening", "発生しているハプニング")]
        [TemporaryOptional]
        protected string m_happening;

        public string happening
        {
            get
            {
                return m_happening;
            }
        }

        /// <summary>
        /// 訪問に必要なアプリ内部バージョン
        /// </summary>
        [TemporaryOptional]
        [SerializableField("acv", "訪問に必要なアプリ内部バージョン")]
        protected XorInt m_compatibleVersion = 1;

        /// <summary>
        /// x の Bcityバージョン
        /// </summary>
        public int compatibleVersion
        {
            // The field initializer sets this to 1, so a constructed model reports 1 until loaded
            // data supplies another number.
            get
            {
                return m_compatibleVersion;
            }
        }

        /// <summary>
        /// モデル設定
        /// </summary>
        [SerializableField("passport", "モデル設定")]
        [TemporaryOptional]
        protected PassportModel m_passport = new PassportModel();

        /// <summary>
        /// モデル設定
        /// </summary>
        public PassportModel passport
        {
            // The field starts as a new PassportModel, so a constructed model returns a non-null
            // passport before any loading.
            get
            {
                return m_passport;
            }
        }

        /// <summary>
        /// ユーザーのリージョン
        /// </summary>
        [SerializableField("region", "ユーザーのリージョン")]
        protected string m_region;

        /// <summary>
        /// x の region
        /// </summary>
        public string region
        {
            get
            {
                return m_region;
            }
        }

        /// <summary>
        /// レーティング
        /// </summary>
        [SerializableField("rating", "レーティング")]
        protected RatingModel m_rating;

        /// <summary>
        /// x の rating
        /// </summary>
        public RatingModel rating
        {
            get
            {
                return m_rating;
            }
        }

        [SerializableField("buildingParamIds", "フィールドに配置されている建物ID")]
        [Optional]
        protected List<Def<Defs.BuildingParameterDef>.Ref> m_buildings = new List<Def<Defs.BuildingParameterDef>.Ref>();

        public IEnumerable<Defs.BuildingParameterDef> buildings
        {
            get
            {
                // Maps the stored references to their definitions through Values(). The backing
                // list starts empty, so a model with no placed buildings yields an empty sequence.
                return m_buildings.Values();
            }
        }

        public UserRelationshipModel()
        {
        }

        /// <summary>
        /// Builds a minimal entry from the id, region and area, with areaId defaulting to 1. The id
        /// goes through the id setter into the XorInt field.
        /// </summary>
        public UserRelationshipModel(int userId, string region, int areaId = 1)
        {
            id = userId;
            m_region = region;
            m_areaId = areaId;
        }

        /// <summary>
        /// The request's return value is dropped, so callers learn of completion only through the
        /// callback, which may be null.
        /// </summary>
        public static void SetFollow(int userId, bool follow, System.Action<FriendUserModel> callback)
        {
            if (follow)
            {
                // Follow path: after the callback, if one is given, the session's missions recheck
                // FollowCondition. Session.current and its user must therefore be set when the
                // reply arrives.
                HttpManager.I.Follow(userId, (FriendUserModel m) =>
                {
                    if (callback != null)
                    {
                        callback(m);
                    }
                    Session.current.user.missions.CheckCondition<FollowCondition>();
                });
            }
            else
            {
                // Unfollow path: only the callback runs, and no mission check follows.
                HttpManager.I.Unfollow(userId, (FriendUserModel m) =>
                {
                    if (callback != null)
                    {
                        callback(m);
                    }
                });
            }
        }

        /// <summary>
        /// Changes only the local flags and raises OnEvent. It sends no request, so it is a
        /// separate step from SetFollow.
        /// </summary>
        public void UpdateFollow(bool follow, bool follower)
        {
            m_follow = follow;
            m_follower = follower;
            Emit();
        }

        /// <summary>
        /// The empty default delegate lets Emit run without a null check.
        /// </summary>
        public event System.Action OnEvent = delegate { };

        public void Emit()
        {
            OnEvent();
        }

        public SpriteRepresentation rateImage
        {
            get
            {
                // Builds the large rating sprite from rating.def.fileNameBig, so rating must be
                // non-null, as it is in CreateDummy.
                return SpriteRepresentation.Rate(rating.def.fileNameBig);
            }
        }

        /// <summary>
        /// テスト用にダミーを作成
        /// </summary>
        public static UserRelationshipModel CreateDummy()
        {
            // Leaves id at 0 and leaves region, company and comment unset. Only rating, name and
            // level get values, and rating is prepared by SetDummy(1).
            var test = new UserRelationshipModel();
            test.m_rating = new RatingModel();
            test.m_rating.SetDummy(1);
            test.m_name = "dummy";
            test.m_level = 99;
            return test;
        }
    }
}
