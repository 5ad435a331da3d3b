/*
 * Abstract base for the login data that starts a game session, holding what every town login
 * response shares: areas, buildings, attackers, happenings, events, chat, mining, fishing, hunting
 * and version data. Subclasses must supply self and compatibleVersion, and user falls back to self
 * unless overridden. Virtual members give defaults for data only some logins carry: mostly a fresh
 * empty object per read, null for instructions and areaGrowings, and false, zero or
 * DateTimeUtil.Never otherwise. DeriveSession turns the model into an initialized Session, and
 * Duplicate gives subclasses a UserModel copy through a serializer round trip.
 */
namespace President.Models
{
    using System;
    using System.Collections.Generic;
    using President.App;
    using President.Models.Defs;
    using President.Tutorial;

    public abstract class LoginModel : IHasCompatibleVersion
    {
        [SerializableField("areas") ]
        protected Areas m_areas;

        [SerializableField("buildings") ]
        protected Buildings m_buildings;

        /// <summary>
        /// Optional fields with initializers (attackers, chatMessages, minings, fishings,
        /// disableFb) start as empty instances, so their accessors return a non-null value when
        /// deserialization does not replace it.
        /// </summary>
        [Optional]
        [SerializableField("attackers") ]
        protected Attackers m_attackers = new Attackers();

        [SerializableField("reservedHappenings") ]
        protected List<HappeningReservedModel> m_reservedHappening;

        [Optional]
        [SerializableField("update") ]
        protected string m_updateMessage;

        /// <summary>
        /// Starts at 1.0 before deserialization, so timeScale reads 1 when the response leaves it
        /// untouched.
        /// </summary>
        [Optional]
        [SerializableField("timeScale") ]
        protected XorFloat m_timeScale = 1.0f;

        [SerializableField("happenings") ]
        protected Happenings m_happenings;

        [SerializableField("surprise") ]
        [Optional]
        protected SurpriseModel m_surprise;

        [Optional]
        [SerializableField("events") ]
        protected Events m_events;

        [SerializableField("chatMessages") ]
        [Optional]
        protected List<ChatMessage> m_chatMessages = new List<ChatMessage>();

        /// <summary>
        /// Read through version; distinct from compatibleVersion, which each subclass supplies.
        /// </summary>
        [SerializableField("version", "シーケンス") ]
        protected XorInt m_version;

        [Optional]
        [SerializableField("minings") ]
        protected Minings m_mining = new Minings();

        [SerializableField("fishings") ]
        [Optional]
        protected Fishings m_fishings = new Fishings();

        [SerializableField("disableFb") ]
        [Optional]
        protected DisableFb m_disableFb = new DisableFb();

        [TemporaryOptional]
        [SerializableField("happeningMaxNum", "ハプニング同時発生数") ]
        protected XorInt m_happeningMaxNum;

        [TemporaryOptional]
        [SerializableField("happeningCoefficient", "設置面積からのハプニング上限") ]
        protected XorFloat m_happeningCoefficient;

        [Optional]
        [SerializableField("hunt") ]
        protected HuntingModel m_hunt;

        [SerializableField("finishedCaptures") ]
        [TemporaryOptional]
        protected List<int> m_finishedCaptures;

        /// <summary>
        /// Protected, so only subclasses can call it.
        /// </summary>
        protected LoginModel()
        {
        }

        public virtual UserModel user { 
            get
            {
                // Defaults to the town owner; FriendLoginModel and OfficialCityLoginModel override
                // it with their copy of the logged-in player.
                return self;
            }
        }

        public abstract UserModel self
        {
            get;
        }

        // virtual
        public virtual AreaAbilities areaAbilities { 
            get
            {
                // This and the following empty-object defaults build a new instance on every read,
                // so changes made to a returned object are not kept by the model.
                return new AreaAbilities();
            }
        }

        public virtual List<InviolableArea> inviolableAreas { 
            get
            {
                return new List<InviolableArea>();
            }
        }

        public virtual List<UserModel> otherUsers { 
            get
            {
                return new List<UserModel>();
            }
        }    

        public virtual Buyouts buyouts { 
            get
            {
                return new Buyouts();
            }
        }        

        public virtual EventPanelDataModel eventPanel { 
            get
            {
                return new EventPanelDataModel();
            }
        }      

        public virtual List<ChanceEvent> chanceEvents { 
            get
            {
                return new List<ChanceEvent>();
            }
        }      

        public virtual Instructions instructions { 
            get
            {
                // Unlike its neighbours, this default returns null, so callers must handle a
                // missing value.
                return null;
            }
        }      

        public virtual AreaSettingModel areaSetting { 
            get
            {
                return new AreaSettingModel();
            }
        }      

        public virtual Missions missions { 
            get
            {
                return new Missions(true);
            }
        }   

        public virtual List<Def<SceneDef>.Ref> scenes { 
            get
            {
                return new List<Def<SceneDef>.Ref>();
            }
        }     

        public virtual List<GameUIElement.Behaviour> lockUIs { 
            get
            {
                return new List<GameUIElement.Behaviour>();
            }
        }

        public virtual bool isMulti { 
            get
            {
                return false;
            }
        }       

        public virtual bool isPseudo { 
            get
            {
                return false;
            }
        }

        public virtual int notice { 
            get
            {
                return 0;
            }
        }

        public virtual int newsId { 
            get
            {
                return 0;
            }
        }        

        public virtual MiniMissions miniMissions { 
            get
            {
                return new MiniMissions();
            }
        }     

        public virtual InsufficientResources insufficients { 
            get
            {
                return new InsufficientResources();
            }
        }      

        public virtual Teams teams { 
            get
            {
                return new Teams();
            }
        }      

        public virtual DateTime lastProgressAt { 
            get
            {
                // Returns the DateTimeUtil.Never marker instead of a real time when a login
                // records no progress.
                return DateTimeUtil.Never;
            }
        }

        // accessors
        public Areas areas { 
            get
            {
                return m_areas;
            }            
            // The only base accessor with a setter, so area data can be replaced after login while
            // the other serialized parts stay as received.
            set
            {
                m_areas = value;
            }
        }

        public Buildings buildings { 
            get
            {
                return m_buildings;
            }
        }

        public Attackers attackers { 
            get
            {
                return m_attackers;
            }
        }

        public List<HappeningReservedModel> reservedHappening { 
            get
            {
                return m_reservedHappening;
            }
        }

        public Happenings happenings { 
            get
            {
                return m_happenings;
            }
        }     

        public float timeScale { 
            get
            {
                // The XorFloat field converts to float here, as the XorInt fields convert to int
                // in the other getters.
                return m_timeScale;
            }
        }

        public SurpriseModel surprise { 
            get
            {
                return m_surprise;
            }
        }

        public int version { 
            get
            {
                return m_version;
            }
        }

        public int happeningMaxNum { 
            get
            {
                return m_happeningMaxNum;
            }
        }

        public float happeningCoefficient { 
            get
            {
                return m_happeningCoefficient;
            }
        }

        public HuntingModel hunt { 
            get
            {
                return m_hunt;
            }
        }

        public string updateMessage { 
            get
            {
                return m_updateMessage;
            }
        }

        public Events events { 
            get
            {
                return m_events;
            }
        }

        public List<int> finishedCaptures { 
            get
            {
                return m_finishedCaptures;
            }
        }

        public virtual List<AreaGrowing> areaGrowings { 
            get
            {
                // Returns null rather than an empty list, unlike most defaults in this class.
                return null;
            }
        }

        public List<ChatMessage> chatMessages { 
            get
            {
                return m_chatMessages;
            }
        }

        public Minings minings { 
            get
            {
                return m_mining;
            }
        }

        public Fishings fishings { 
            get
            {
                return m_fishings;
            }
        }

        public DisableFb disableFb { 
            get
            {
                return m_disableFb;
            }
        }

        public virtual bool finished { 
            get
            {
                return false;
            }
        }

        public virtual List<Reservation> reservations { 
            get
            {
                return new List<Reservation>();
            }
        }

        // abstract functions
        public abstract int compatibleVersion
        {
            // Required of every subclass; both concrete logins here read it from self, so self
            // must be set before this is read.
            get;
        }

        public Session DeriveSession()
        {
            // The session is built from this model and initialized before it is returned, so
            // callers receive it ready to use.
            Session session = new Session(this);
            session.Initialize();
            return session;
        }

        protected UserModel Duplicate(UserModel user) {
            // Serializes user, wraps the output in a DeserializationRoot and deserializes it as a
            // UserModel, so the result comes from the round trip rather than being the argument
            // itself; only what the serializer writes survives the copy.
            return ObjSerializer.Deserialize<UserModel>(new DeserializationRoot(ObjSerializer.Serialize(user, null)), null);
        }
    }
}
