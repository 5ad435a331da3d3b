/*
 * Abstract base for in-play login data, holding the user, notice value, settings, store limit,
 * review flag and area abilities that subclasses inherit. The store limit and area abilities start
 * as empty instances, so both are non-null even when their optional keys are absent.
 */
namespace President.Models
{
    public abstract class PlayingLoginModel : LoginModel
    {
        [SerializableField("user")]
        protected UserModel m_self;

        [SerializableField("notice")]
        protected XorInt m_notice;
        [SerializableField("setting")]
        protected SettingModel m_setting;

        [SerializableField("storeLimit"),Optional]
        protected StoreLimitModel m_storeLimit = new StoreLimitModel();

        [SerializableField("underReview"),Optional]
        protected bool m_underReview;

        [SerializableField("abilities", "範囲系アビリティ"), Optional]
        protected AreaAbilities m_areaAbilities = new AreaAbilities();

        protected PlayingLoginModel() { }
        
        public override UserModel self { get { return m_self; } }
        public override AreaAbilities areaAbilities { get { return m_areaAbilities; } }
        public override int notice { get { return m_notice; } }
        public SettingModel setting { get { return m_setting; } }
        public StoreLimitModel storeLimit { get { return m_storeLimit; } }
        /// <summary>
        /// レビュー中
        /// </summary>
        public bool underReview{ get{ return m_underReview; } }
        /// <summary>
        /// Takes compatibility from the app environment; MultiLoginModel replaces this with its
        /// area setting's value.
        /// </summary>
        public override int compatibleVersion{ get{ return App.Env.compatibilityVersion; } }
    }
}
