/*
 * Registers each master-data table as an entry that knows its element type and its List type, and
 * gives each entry a loader that reads text in a Prepare coroutine and turns it into a List in
 * Load. Remote entries download from the asset host when the version manager reports an update,
 * writing the text to a cache on a worker thread; otherwise they read that cache. Their text is
 * decrypted, inflated with zlib and deserialized into a response wrapper. Resource entries read a
 * bundled text asset as JSON. A static constructor indexes entries by element type so LoadDef can
 * find them, and Env exposes the version numbers.
 */
using President.App;
using President.Models;
using President.Models.Defs;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace President.App
{
	public class DefTypes
	{
		/// <summary>
		/// This non-generic base lets Load call GetResponse on an object deserialized from a
		/// runtime Type, without knowing T.
		/// </summary>
		public abstract class DefResponse
		{
			public abstract object GetResponse();
		}

		/// <summary>
		/// This is the shape of a remote table: the rows sit under the "response" key, and
		/// GetResponse returns that list boxed as object.
		/// </summary>
		public class DefResponse<T> : DefResponse
		{
			[SerializableField("response")]
			public List<T> response;

			public override object GetResponse()
			{
				return response;
			}
		}

		public abstract class Entry
		{
			public abstract class Loader
			{
				public abstract IEnumerator Prepare();
				/// <summary>
				/// PrepareForValidate falls back to Prepare unless a loader replaces it, as the
				/// remote loader does.
				/// </summary>
				public virtual IEnumerator PrepareForValidate() { return Prepare(); }
				public abstract object Load();
			}

			public Type type;
			public Type listType;

			public abstract Loader CreateLoader();

			/// <summary>
			/// listType must be a constructed generic such as List&lt;T&gt;; its first generic
			/// argument becomes type, which is the key used in typeToEntry.
			/// </summary>
			protected Entry(Type listType)
			{
				this.type = listType.GetGenericArguments()[0];
				this.listType = listType;
			}

			/// <summary>
			/// Create pairs List&lt;T&gt; with DefResponse&lt;T&gt;, so Load can deserialize the
			/// wrapper and unwrap the list; url is the table name appended to the defs endpoint.
			/// </summary>
			public static Entry Create<T>(string url)
			{
				return new RemoteEntry(typeof(List<T>), typeof(DefResponse<T>), url);
			}
			public static Entry CreateResources<T>(string path)
			{
				return new ResourcesEntry(typeof(List<T>), path);
			}

		}

		class RemoteEntry : Entry
		{
			static Logger logger = new Logger("def");

			public class Loader : Entry.Loader
			{
				/// <summary>
				/// Holds the payload text as fetched or read from the cache; Load decrypts it, so
				/// Prepare must have finished first.
				/// </summary>
				string m_text;
				RemoteEntry m_entry;
				public Loader(RemoteEntry entry)
				{
					m_entry = entry;
				}

				/// <summary>
				/// This fetches straight from the API host and skips both the version check and the
				/// cache. The loop ends on the first response without an error, or when the retry
				/// controller reports failed.
				/// </summary>
				public override System.Collections.IEnumerator PrepareForValidate()
				{
					var credentials = SingletonBehaviour<President.Networking.Credentials>.Instance;
					var urlBase = string.Format("http://near.{0}/ajax/defs", credentials.apiHost);
					var url = urlBase + "/" + m_entry.url + "?lang=" + GameUI.languageID;
					var retry = new RetryController(retryMax: 3, retryInterval: 30);

					while (!retry.failed)
					{
						var www = new WWW(url);
						// Polling isDone and yielding once per frame keeps the download from
						// blocking the main thread.
						while (!www.isDone)
						{
							yield return 0;
						}
						if (string.IsNullOrEmpty(www.error))
						{
							m_text = www.text;
							break;
						}
						else
						{
							// Stepping the wait enumerator by hand runs the retry delay inside
							// this coroutine, one frame at a time.
							var sub = retry.RetryAndWait();
							while (sub.MoveNext())
							{
								yield return 0;
							}
						}
					}

				}

				public override System.Collections.IEnumerator Prepare()
				{
					var location = AssetLocation.DefBundle("Def", m_entry.url);
					var versionManager = Singleton<AssetVersionManager>.Instance;

					// When an update is available, the text is downloaded with the latest version
					// in the query string and then cached; otherwise the cached file is read.
					if (versionManager.UpdateAvailable(location))
					{
						var credentials = SingletonBehaviour<President.Networking.Credentials>.Instance;
						var urlBase = string.Format("http://{0}/ajax/defs", credentials.assetHost);

						var ver = versionManager.GetLatestVersion(location);
						// For example, a url of "item" at version 5 gives
						// .../ajax/defs/item?v=5&lang= followed by the language id.
						var url = urlBase + "/" + m_entry.url + "?v=" + ver + "&lang=" + GameUI.languageID;
						var retry = new RetryController(retryMax: 3, retryInterval: 30);
						while (!retry.failed)
						{
							var www = new WWW(url);
							while (!www.isDone)
							{
								yield return 0;
							}
							if (string.IsNullOrEmpty(www.error))
							{
								m_text = www.text;
								break;
							}
							else
							{
								var sub = retry.RetryAndWait();
								while (sub.MoveNext())
								{
									yield return 0;
								}
							}
						}


						//キャッシュする
						var cached = false;
						var path = location.cachePath;
						// The cache write is tagged with the same latest version that was used in
						// the request.
						var version = versionManager.GetLatestVersion(location);
						var downloader = SingletonBehaviour<AssetDownloader>.Instance;
						var encoding = System.Text.Encoding.UTF8;

						// The write runs on a worker thread. The finally block sets cached even
						// when WriteToCache throws, so the polling loop below always ends, and the
						// error is only logged.
						ThreadPoolWrapper.QueueUserWorkItem(param =>
						{
							try
							{
								downloader.WriteToCache(path, encoding.GetBytes(m_text), version);
							}
							catch (Exception e)
							{
								logger.Error(e.ToString());
							}
							finally
							{
								cached = true;
							}
						});

						while (!cached)
						{
							yield return 0;
						}

					}
					else
					{
						var loaded = false;

						var path = location.cachePath;
						var prepSeg = new ProfilingSegment();

						// The file is read off the main thread, and the coroutine polls loaded
						// each frame until the worker has stored the text.
						ThreadPoolWrapper.QueueUserWorkItem(param =>
						{

							var encoded = File.ReadAllText(path);
							m_text = encoded;
							loaded = true;
						});

						while (!loaded)
						{
							yield return 0;
						}
					}


					if (UnityEngine.Application.isEditor)
					{

						byte[] compressed = Cipher.DecryptRJ128Byte(
						Cipher.DEFAULT_NETWORKHASH,
						Cipher.DEFAULT_IV_128,
						m_text);

						byte[] raw = BestHTTP.Decompression.Zlib.ZlibStreamUtil.UncompressBuffer(compressed);

					}
				}

				public override object Load()
				{
					// This reverses the stored form: it decrypts with the shared key and IV into
					// bytes, inflates them, deserializes them as responseType (a DefResponse<T>)
					// and returns its list.
					byte[] compressed = Cipher.DecryptRJ128Byte(
						Cipher.DEFAULT_NETWORKHASH,
						Cipher.DEFAULT_IV_128,
						m_text);
					byte[] raw = FastZlib.Uncompress(compressed);

					DefResponse data = Serializer.Deserialize(
						m_entry.responseType,
						raw) as DefResponse;

					return data.GetResponse();
				}

			}
			public string url;

			public Type responseType;

			public RemoteEntry(Type listType, Type responseType, string url) : base(listType)
			{
				this.url = url;
				this.responseType = responseType;
			}

			public override DefTypes.Entry.Loader CreateLoader()
			{
				return new Loader(this);
			}
		}

		class ResourcesEntry : Entry
		{
			public class Loader : Entry.Loader
			{
				ResourcesEntry m_entry;
				string m_text;

				public Loader(ResourcesEntry entry)
				{
					m_entry = entry;
				}

				public override IEnumerator Prepare()
				{
					// The asset is unloaded as soon as its text is copied, because only the string
					// is kept; this Prepare finishes in a single step.
					var ta = Resources.Load(m_entry.path, typeof(TextAsset)) as TextAsset;
					m_text = ta.text;
					Resources.UnloadAsset(ta);
					yield break;
				}

				public override object Load()
				{
					// Bundled text is parsed as JSON directly into listType, with no wrapper,
					// encryption or compression.
					return Serializer.jsonSerializer.Deserialize(m_entry.listType, m_text, null);
				}
			}

			public string path;
			public ResourcesEntry(Type listType, string path) : base(listType)
			{ this.path = path; }

			public override DefTypes.Entry.Loader CreateLoader()
			{
				return new Loader(this);
			}
		}

		/// <summary>
		/// Every table here is remote. If two entries shared an element type, the later one would
		/// win in typeToEntry.
		/// </summary>
		private static readonly Entry[] masters = {

				Entry.Create<BuildingDef>                   ("building"),
				Entry.Create<BuildingParameterDef>          ("building-param"),
				Entry.Create<BuildingTypeEffectDef>         ("building-type-effect"),
				Entry.Create<BuildingTypeDef>               ("building-type"),
				Entry.Create<BuildingTypeMobDef>            ("building-type-mob"),
				Entry.Create<BuildingProductItemDef>        ("building-product-item"),
				Entry.Create<BuildingGenerateItemDef>       ("building-generate-item"),
				Entry.Create<BuildingPromotionDef>          ("building-promotion"),
				Entry.Create<BuildingDeleteItemDef>         ("building-delete-item"),
				Entry.Create<BuildingGroupDef>              ("building-group"),

				Entry.Create<ActiveSkillDef>                ("active-skill-master"),
				Entry.Create<PassiveSkillDef>               ("passive-skill-master"),

                Entry.Create<FieldDef>                      ("field"),
				Entry.Create<AreaDef>                       ("area"),

				Entry.Create<LevelDef>                      ("level"),
				Entry.Create<TeamLevelDef>                  ("team-level"),
				Entry.Create<LevelBuildingGroupDef>         ("level-building-group"),

				Entry.Create<ItemDef>                       ("item"),
				Entry.Create<MissionDef>                    ("mission"),
				Entry.Create<StoreBuildingDef>              ("store-building"),
				Entry.Create<StoreCategoryDef>              ("store-category"),
				Entry.Create<StoreCategoryGroupDef>         ("store-category-group"),
                Entry.Create<MobDef>                        ("mob-master"),

				Entry.Create<PopulationLevelDef>            ("population-level"),
				Entry.Create<HappeningDef>                  ("happening"),
				Entry.Create<HappeningTargetDef>            ("happening-target"),
				Entry.Create<HappeningParamDef>             ("happening-params"),

				Entry.Create<TipDef>                        ("tip"),
				Entry.Create<SceneDef>                      ("scene"),

				Entry.Create<ConstantsDef>                  ("constant"),
				Entry.Create<OpenUITriggerDef>              ("open-ui-trigger-master"),

				Entry.Create<StaffDef>                      ("staff"),
				Entry.Create<VisitorPassportDef>            ("passport"),

				Entry.Create<BuyoutRateDef>                 ("buyout-rate"),

				Entry.Create<ThemeDef>                      ("theme"),

				Entry.Create<RatingDef>                     ("rating"),

				Entry.Create<ChatDef>                       ("chat"),
				Entry.Create<FishingDef>                    ("fishing"),

				Entry.Create<AreaFieldTypeDef>				("area-tile-info"),
				Entry.Create<FieldTypeDef>					("tile-property-info"),
				Entry.Create<AttackerDef>					("attacker"),
				Entry.Create<AttackerLevelDef>				("attacker-level"),
				Entry.Create<VipLevelDef>					("vip-level"),
				Entry.Create<CompanyDef>                    ("company"),
                Entry.Create<StoreShieldDef>                ("store-shield"),
                Entry.Create<StoreCoinDef>					("store-coin"),

        };


		/// <summary>
		/// ClearRemoteCache casts each result to RemoteEntry, and this filter keeps that cast from
		/// failing.
		/// </summary>
		public static IEnumerable<Entry> GetRemoteMasters()
		{
			return masters.Where(x => x is RemoteEntry);
		}

		public static IEnumerable<Entry> GetMasters()
		{
			return masters;
		}
		public static IEnumerable<Type> GetTypes()
		{
			return masters.Select(x => x.type);
		}
		public static IEnumerable<Type> GetListTypes()
		{
			return masters.Select(x => x.listType);
		}

		/// <summary>
		/// An element type that is not registered in masters throws KeyNotFoundException. Each call
		/// returns a fresh loader that holds its own text.
		/// </summary>
		public static Entry.Loader LoadDef(Type elementType)
		{
			return typeToEntry[elementType].CreateLoader();
		}

		/// <summary>
		/// The static field initializers, masters included, run before the static constructor body,
		/// so masters is already built when this dictionary is filled.
		/// </summary>
		public static Dictionary<Type, Entry> typeToEntry = new Dictionary<Type, Entry>();

		static DefTypes()
		{
			foreach (var master in masters)
			{
				typeToEntry[master.type] = master;
			}
		}

		/// <summary>
		/// Deletes each remote table's cached copy through the same DefBundle location that Prepare
		/// builds.
		/// </summary>
		public static void ClearRemoteCache()
		{
			foreach (RemoteEntry remote in DefTypes.GetRemoteMasters())
			{
				Singleton<AssetVersionManager>
					.Instance.DeleteCache(AssetLocation.DefBundle("Def", remote.url));
			}
		}

	}


	public static class Env
	{
		public static readonly System.Version version = new System.Version(114, 30, 0, 0);
		public static readonly string StoreUrl = "https://play.google.com/store/apps/details?id=jp.selrovio.dtsd";
		/// <summary>
		/// compatibilityVersion and minorVersion return the Major and Minor parts of version, which
		/// are 114 and 30 here.
		/// </summary>
		public static int compatibilityVersion
		{
			get { return Env.version.Major; }
		}
        public static int minorVersion
        {
            get { return Env.version.Minor; }
        }
    }

}
