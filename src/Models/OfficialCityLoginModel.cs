/*
 * Login data for an official city: self is the serialized town owner and user is a separate copy
 * of the logged-in player set by SetLoginUser. It does not override scenes, so the base empty list
 * applies, and its compatible version follows self.
 */
namespace President.Models
{
    using President.App;
    using President.Models.Defs;

    public class OfficialCityLoginModel : LoginModel
    {
        protected UserModel m_user;

        [SerializableField("self", "街を所有しているユーザ") ]
        protected UserModel m_self;

        public OfficialCityLoginModel()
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

        public override int compatibleVersion {
            get {
                return self.compatibleVersion;
            }
        }
    }
}
