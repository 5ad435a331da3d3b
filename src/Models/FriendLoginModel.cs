/*
 * Login data for visiting another player's town: the serialized self is the town owner, while user
 * is a separate copy of the logged-in player set through SetLoginUser. Visitors, follow state and
 * the building boost flag come from the response. Scenes are not read from it but from the
 * logged-in player's own login model through Main.Instance, and the compatible version follows the
 * owner.
 */
namespace President.Models
{
    using System.Collections.Generic;
    using President.App;
    using President.Models.Defs;

    public class FriendLoginModel : LoginModel
    {
        /// <summary>
        /// Has no serialized key, so it stays null until SetLoginUser runs; user returns it instead
        /// of the base default of self.
        /// </summary>
        protected UserModel m_user;

        [SerializableField("self", "街を所有しているユーザ") ]
        protected UserModel m_self;

        [SerializableField("visitors") ]
        protected List<VisitorModel> m_visitors;

        [SerializableField("isFollowed", "自分からみて訪問先のユーザーをフォローしてるかどうか") ]
        [Optional]
        public bool m_isFollowed;

        [SerializableField("isBuildingBoost", "時短可能") ]
        [Optional]
        protected bool m_isBuildingBoost;

        public FriendLoginModel()
        {
        }

        public override UserModel user { 
            get
            {
                return m_user;
            }
        }

        public void SetLoginUser(UserModel user) {
            m_user = Duplicate(user);
        }

        public override UserModel self { 
            get
            {
                return m_self;
            }
        }

        public List<VisitorModel> visitors { 
            get
            {
                return m_visitors;
            }
        }

        public bool isFollowed { 
            get
            {
                return m_isFollowed;
            }
        }

        public bool isBuildingBoost { 
            get
            {
                return m_isBuildingBoost;
            }
        }

        public override List<Def<SceneDef>.Ref> scenes { 
            get
            {
                return Main.Instance.loginUserModel.scenes;
            }
        }

        public override int compatibleVersion {
            get {
                return self.compatibleVersion;
            }
        }
    }
}
