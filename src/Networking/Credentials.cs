/*
 * Resolves server hosts for networking. A HostType selects an entry in a per-environment
 * Credential table, and domain, apiHost and assetHost read from that entry. hostType always
 * reports PRODUCTION, whose entry is the only one filled in; every other slot is null. The
 * production asset host is a template whose {0} is filled with the player's saved region, or with
 * ApiRegionManager's asset region when none is saved. Awake publishes the instance as
 * defaultCredentials.
 */
using System.Xml.Serialization;
using UnityEngine;
using President.App;

namespace President.Networking
{
    public class Credentials : SingletonBehaviour<Credentials>
    {

        /// <summary>
        /// Enum values index m_credentials by their integer value, so a new host type needs an
        /// entry at the same position in both.
        /// </summary>
        public enum HostType
        {
            LOCAL,
            DEV1,
            DEV2,
            DEV3,
            DEV4,
            DEV5,
            STAGING,
            STAGING2,
            STAGING3,
            STAGING4,
			STG_GLOBAL,
			STG_GOOGLE,
			STG_GOOGLE_LB,
			STG_REGION,
            PRODUCTION,
            CUSTOM,
            DEV6,
            DEV7,
            RC,
            WEBPLAYER,
            LOCAL_PORT_FORWARDING,
        }

		private class Credential
		{
			public Credential(string domain, string host, string toolHost, string assetHost)
			{
				this.domain = domain;
				this.host = host;
				this.toolHost = toolHost;
				this.assetHost = assetHost;
			}
			public string domain;
			public string host;
			public string toolHost;
			public virtual string assetHost { get; protected set; }
		}

		/// <summary>
		/// The stored assetHost is a format template; the getter fills {0} with the current asset
		/// region on every read.
		/// </summary>
		private class AssetRegionCredential : Credential
		{
			public AssetRegionCredential(string domain, string host, string toolHost, string assetHost) : base(domain, host, toolHost, assetHost)
			{
			}
			public override string assetHost {
				get {
					return string.Format(base.assetHost, assetRegion);
				}
				protected set {
					base.assetHost = value;
				}
			}

			/// <summary>
			/// The region saved in player prefs wins when the prefs model exists and has one;
			/// otherwise ApiRegionManager supplies it. For example, a template i.{0}.x with region
			/// eu yields i.eu.x.
			/// </summary>
			private string assetRegion {
				get {
					if (SingletonBehaviour<President.App.Main>.Instance.playerPrefsModel != null &&
					SingletonBehaviour<President.App.Main>.Instance.playerPrefsModel.hasRegion) {
						return SingletonBehaviour<President.App.Main>.Instance.playerPrefsModel.region;
					}
					return SingletonBehaviour<ApiRegionManager>.Instance.assetRegion;
				}
			}
		}

        /// <summary>
        /// Ordered to match HostType.
        /// </summary>
        Credential[] m_credentials =
        {
            /*LOCAL            */ null,
            /*DEVELOP1         */ null,
            /*DEVELOP2         */ null,
            /*DEVELOP3         */ null,
            /*DEVELOP4         */ null,
            /*DEVELOP5         */ null,
            /*STAGING          */ null,
            /*STAGING2         */ null,
            /*STAGING3         */ null,
            /*STAGING4         */ null,
			/*STG_GLOBAL       */ null,
			/*STG_GOOGLE       */ null,
			/*STG_GOOGLE_LB    */ null,
			/*STG_REGION       */ null,
            /*PRODUCTON        */ new AssetRegionCredential ("game.example", "game.example", "game.example", "i.{0}.game.example"),
            /*CUSTOM           */ null,
            /*DEVELOP6         */ null,
            /*DEVELOP7         */ null,
            /*RC               */ null,
            /*WEBPLAYER        */ null,
            /*LOCAL_PORT_FRWD  */ null,
        };

        [SerializeField]
        public HostType m_hostType;

        public static Credentials defaultCredentials
        {
            get; set;
        }

        /// <summary>
        /// Always false, so ApiRequester always sends and expects encrypted data.
        /// </summary>
        public bool dontEncrypt
        {
            get
            {
                return false;
            }
        }

        void Awake()
        {
            defaultCredentials = this;
        }

        public HostType hostType
        {
            get
			{
				return HostType.PRODUCTION;
            }
        }

        public string domain
        {
            get
            {
                // Reads the entry at the position given by hostType, currently always the
                // production one.
                return m_credentials[(int)hostType].domain;
            }
        }

        public string apiHost
        {
            get
            {
                return m_credentials[(int)hostType].host;
            }
        }

        public string assetHost
        {
            get
            {
                return m_credentials[(int)hostType].assetHost;
            }
        }
    }
}
