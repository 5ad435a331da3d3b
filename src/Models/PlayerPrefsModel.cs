/*
 * Keeps local player settings and state as one serializable object in Unity PlayerPrefs, together
 * with the camera, present and present-payload models. Save serializes the whole object, encrypts
 * it with Cipher and writes it under "SUSER". Load reads that encrypted entry first. If it is
 * missing or unreadable, Load falls back to plain JSON under "USER", or to a fresh default object
 * when that is empty too. Only the two connection flags save on change. Every other setter changes
 * memory only, until Save runs. Presents are deserialized by a type key, and each subclass parses
 * its value string after deserialization.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

using President.Grid;
using President.Models.Defs;
using President.Common;

namespace President.Models
{
	public class PlayerPrefsModel
	{
		static Logger logger = new Logger( "model" );

		[SerializableField( "opening" )]
		bool m_opening = false;

		[SerializableField( "agreement" )]
		bool m_agreement = false;
		
		[SerializableField( "token" ), Optional]
		private string m_token = null;

		[SerializableField( "key" ), Optional]
		private string m_key = null;

		[SerializableField( "region" ), Optional]
		private string m_region = null;

		[SerializableField( "dbno" ), Optional]
		private string m_dbno = null;

		[SerializableField( "lastNewsId" ), Optional]
		int m_lastNewsId = 0;

		// 凍結（2.15.0）
		[SerializableField( "deck" ), System.Obsolete, Optional]
		Deck m_deck = null;

		[SerializableField( "preloadCityBundles" ), Optional]
		bool m_preloadCityBundles = false;

		[SerializableField( "hideAreaEffect" ), Optional]
		bool m_hideAreaEffect = false;

		[SerializableField( "fieldSaveData" ), Optional]
		List<EditSaveDataModel> m_fildSaveData = null;

		[SerializableField( "hideShareCamera" ), Optional]
		bool m_hideShareCamera = false;

		[SerializableField( "dontShowReview" ), Optional]
		bool m_dontShowReview = false;

		[SerializableField( "viewLevelUpBalloon" ), Optional]
		protected bool m_viewLevelUpBalloon = false;

		[SerializableField( "enableBuildContinuously" ), Optional]
		protected bool m_enableBuildContinuously = false;

		[SerializableField( "isConnectedToGameService", "Google Play/GameCenterにログインした状態かどうか" )]
		protected bool m_isConnectedToGameService = false;

		[SerializableField( "isConnectedToFacebook", "Facebookにログインした状態かどうか" )]
		protected bool m_isConnectedToFacebook = false;

		[SerializableField( "storeNew" )]
		StoreNewArrivalItems m_newStoreItems = new StoreNewArrivalItems();

		[SerializableField( "storageNew" ), Optional]
		StorageNewArrivalItems m_newStorageItems = new StorageNewArrivalItems();

		[SerializableField( "shipping" ), Optional]
		ShippingItems m_shippingItems = new ShippingItems();

		// 凍結（2.3.1）
		[SerializableField( "lastStorageCount" ), System.Obsolete, Optional]
		XorInt m_lastStorageCount = 0;

		[SerializableField( "lastCameraView" )]
		CameraPrefsModel m_cameraPrefs = new CameraPrefsModel();

		[SerializableField( "bgmVolume" )]
		XorFloat m_bgmVolume = 0.8f;

		[SerializableField( "seVolume" )]
		XorFloat m_seVolume = 0.8f;

		[SerializableField( "push" )]
		bool m_push = true;

		[SerializableField( "pushPvP" ), TemporaryOptional]
		bool m_pushPvP = true;

		/// <summary>
		/// savePower drives the frame rate cap set in Apply.
		/// </summary>
		[SerializableField("savepower"), TemporaryOptional]
		XorFloat m_savePower = 1.0f;

		[SerializableField("savememory"), TemporaryOptional]
		XorFloat m_saveMemory = 1.0f;

		[SerializableField( "level" ), TemporaryOptional]
		XorInt m_level = 1;

		[SerializableField( "insufficients" ), TemporaryOptional]
		InsufficientResources m_insufficients = new InsufficientResources();

		/// <summary>
		/// decks holds several decks in place of the single legacy m_deck; the decks getter moves
		/// the old value in.
		/// </summary>
		[SerializableField( "decks" ), Optional]
		List<Deck> m_decks = new List<Deck>();

		/// <summary>
		/// Each entry is a two-int list of [tournamentId, selectedIndex], ordered from least to
		/// most recently written.
		/// </summary>
		[SerializableField( "deckSelect" ), Optional]
		List<List<int>> m_deckSelect = new List<List<int>>();

		[SerializableField( "isHighVisual" ), Optional]
		protected bool m_isHighVisual = true;

		public bool isDirty { get; set; }
		public List<EditSaveDataModel> fieldSaveData { get { return m_fildSaveData; } set { m_fildSaveData = value; } }
		public bool HideAreaEffect { get { return m_hideAreaEffect; } set { m_hideAreaEffect = value; } }
		public bool hideShareCamera { get { return m_hideShareCamera; } set { m_hideShareCamera = value; } }
		public bool dontShowReview { get { return m_dontShowReview; } set { m_dontShowReview = value; } }
		public bool isHighVisual { get { return m_isHighVisual; } set { m_isHighVisual = value; } }
		public bool viewLevelUpBalloon { get { return m_viewLevelUpBalloon; } set { m_viewLevelUpBalloon = value; } }
		public bool enableBuildContinuously { get { return m_enableBuildContinuously; } set { m_enableBuildContinuously = value; } }

		/// <summary>
		/// Writes through to storage, but Save runs only when the value actually changes, so
		/// setting the same value again does not rewrite PlayerPrefs.
		/// </summary>
		public bool isConnectedToGameService
		{
			get { return m_isConnectedToGameService; }
			set
			{
				var old = m_isConnectedToGameService;
				m_isConnectedToGameService = value;
				if ( old != value )
				{
					Save();
				}
			}
		}

		public bool isConnectedToFacebook
		{
			get { return m_isConnectedToFacebook; }
			set
			{
				var old = m_isConnectedToFacebook;
				m_isConnectedToFacebook = value;
				if ( old != value )
				{
					Save();
				}
			}
		}
		public bool opening { get { return m_opening; } set { m_opening = value; } }
		public bool agreement { get { return m_agreement; } set { m_agreement = value; } }
		public bool preloadCityBundles { get { return m_preloadCityBundles; } set { m_preloadCityBundles = value; } }

		public CameraPrefsModel CameraPrefs { get { return m_cameraPrefs; } set { m_cameraPrefs = value; } }
		public StoreNewArrivalItems newStoreItems { get { return m_newStoreItems; } set { m_newStoreItems = value; } }
		public StorageNewArrivalItems newStorageItems { get { return m_newStorageItems; } set { m_newStorageItems = value; } }
		public ShippingItems shippingItems { get { return m_shippingItems; } set { m_shippingItems = value; } }
		public string token { get { return m_token; } set { m_token = value; } }
		public string key { get { return m_key; } set { m_key = value; } }
		/// <summary>
		/// Returns "near" when nothing is stored. Use hasRegion to tell a stored value from this
		/// fallback, because a stored "near" reads the same.
		/// </summary>
		public string region
		{
			get
			{
				if ( string.IsNullOrEmpty( m_region ) )
				{
					return "near";
				}

				return m_region;
			}
			set { m_region = value; }
		}
		public bool hasRegion
		{
			get
			{
				return string.IsNullOrEmpty( m_region ) == false;
			}
		}
		public string dbno { get { return m_dbno; } set { m_dbno = value; } }
		public float BGMVolume { get { return m_bgmVolume; } set { m_bgmVolume = value; } }
		public float SEVolume { get { return m_seVolume; } set { m_seVolume = value; } }
		public bool PushEnabled { get { return m_push; } set { m_push = value; } }

		public bool PushPvPEnabled { get { return m_pushPvP; } set { m_pushPvP = value; } }
		public float SavePowerRate { get { return m_savePower; } set { m_savePower = value; } }

		public float SaveMemoryRate { get { return m_saveMemory; } set { m_saveMemory = value; } }
		public int LastNewsId { get { return m_lastNewsId; } set { m_lastNewsId = value; } }
		public int Level { get { return m_level; } set { m_level = value; } }
		public InsufficientResources insufficients { get { return m_insufficients; } set { m_insufficients = value; } }

		[System.Obsolete]
		public Deck deck { get { return m_deck; } set { m_deck = value; } }
		/// <summary>
		/// This getter changes state. If the list is empty, a non-empty legacy deck becomes its
		/// first entry. The legacy field is then cleared, and the list is padded with empty Decks
		/// to at least 3. For example, no decks plus a legacy deck gives [legacy, empty, empty].
		/// These changes persist only after Save.
		/// </summary>
		public List<Deck> decks
		{
			get
			{
				if ( m_decks.Count == 0 )
				{
					if ( m_deck != null && !m_deck.IsEmpty() )
					{
						m_decks.Add( m_deck );
					}
				}

				// Cleared on every read, so the legacy deck can be moved into the list at most
				// once.
				m_deck = null;

				// 3枚に拡張
				while ( m_decks.Count < 3 )
				{
					m_decks.Add( new Deck() );
				}

				return m_decks;
			}
			set { m_decks = value; }
		}

		/// <summary>
		/// Skips null or malformed entries (count other than 2). Returns 0 when no pair matches the
		/// tournament.
		/// </summary>
		public int GetSelectedDeckIndex( int tournamentId )
		{
			var find = m_deckSelect.FirstOrDefault( s => s != null && s.Count == 2 && s[0] == tournamentId );

			return find == null ? 0 : find[1];
		}

		/// <summary>
		/// An existing pair is updated and moved to the end. For a new pair, the oldest entry is
		/// dropped first when more than 10 are held, so the list tops out at 11. For example, with
		/// 11 entries, one is removed and the new one is added, leaving 11.
		/// </summary>
		public void AddSelectedDeckIndex( int tournamentId, int selectedIndex )
		{
			var find = m_deckSelect.FirstOrDefault( s => s != null && s.Count == 2 && s[0] == tournamentId );

			if ( find != null )
			{
				// Removing and re-adding moves the pair to the end, so it is the last one chosen
				// when the oldest entries are trimmed.
				find[1] = selectedIndex;
				m_deckSelect.Remove( find );
				m_deckSelect.Add( find );

				return;
			}

			if ( m_deckSelect.Count > 10 )
			{
				m_deckSelect.RemoveAt( 0 );
			}

			var item = new List<int> { tournamentId, selectedIndex };

			m_deckSelect.Add( item );
		}

		/// <summary>
		/// Serializes the whole object, encrypts it with Cipher's local key and IV, and replaces
		/// any earlier "SUSER" string.
		/// </summary>
		public void Save()
		{
			var serializedData = Cipher.EncryptRJ128ByteToString( Cipher.LOCAL_HASH, Cipher.LOCAL_IV_128, Serializer.Serialize( this ) );

			PlayerPrefs.SetString( "SUSER", serializedData );
		}

		public static PlayerPrefsModel Load()
		{
			PlayerPrefsModel result = LoadFromSecured();

			if ( result == null )
			{
				result = LoadFromNormal();
			}

			return result;
		}

		/// <summary>
		/// A missing key returns null without calling Cipher. If decryption or deserialization
		/// throws, the exception goes to ExceptionDebugger and the result is also null, which makes
		/// Load fall back to the plain entry.
		/// </summary>
		private static PlayerPrefsModel LoadFromSecured()
		{
			if ( PlayerPrefs.HasKey( "SUSER" ) == false )
			{
				return null;
			}

			var compressedData = PlayerPrefs.GetString( "SUSER", string.Empty );

			PlayerPrefsModel result;
			try
			{
				result = Serializer.Deserialize<PlayerPrefsModel>(
					Cipher.DecryptRJ128Byte( Cipher.LOCAL_HASH, Cipher.LOCAL_IV_128, compressedData ) );
			}
			catch ( System.Exception e)
			{
				ExceptionDebugger.DetectUnsupportedException( e );
				result = null;
			}

			return result;
		}

		/// <summary>
		/// Reads the plain JSON entry. An absent key yields the empty default, which produces a new
		/// model with all field initializers.
		/// </summary>
		private static PlayerPrefsModel LoadFromNormal()
		{
			string serialized = PlayerPrefs.GetString( "USER", string.Empty );

			// This path uses Serializer.jsonSerializer on unencrypted text, unlike the secured
			// path.
			var result = serialized == string.Empty ?
				new PlayerPrefsModel() :
				Serializer.jsonSerializer.Deserialize<PlayerPrefsModel>( serialized );

			return result;
		}

		/// <summary>
		/// Removes both entries, so the next Load returns a fresh default model.
		/// </summary>
		public static void Delete()
		{
			PlayerPrefs.DeleteKey( "USER" );
			PlayerPrefs.DeleteKey( "SUSER" );
		}

		/// <summary>
		/// Maps SavePowerRate linearly to a frame cap: the default 1.0 gives 30, 0.5 gives 22.5 and
		/// 0 gives 15.
		/// </summary>
		public void Apply( bool applyExpensive = true )
		{
			FramerateController.Instance.SetMaxRate( SavePowerRate * 15.0f + 15.0f );
		}
		
	}

	public class CameraPrefsModel
	{
		[SerializableField( "x" )]
		XorFloat m_centerX = 0f;

		[SerializableField( "y" )]
		XorFloat m_centerY = 0f;

		[SerializableField( "zoom" )]
		XorFloat m_zoom = 0f;
	
		/// <summary>
		/// Copies the camera's local x/y position and zoom value. center later rebuilds a Vector2
		/// from the stored pair.
		/// </summary>
		public void Setup( GridCamera camera )
		{
			m_centerX = camera.gameObject.transform.localPosition.x;
			m_centerY = camera.gameObject.transform.localPosition.y;
			m_zoom = camera.zoomValue;
		}

		public Vector2 center { get { return new Vector2( m_centerX, m_centerY ); } }
		public float zoom { get { return m_zoom; } }
	}
	
	/// <summary>
	/// The item is deserialized as whichever Present subclass its type key selects.
	/// </summary>
	public class PresentModel : ModelBase, IHasHash
	{
		[SerializableField( "id" )]
		XorInt m_id = 0;

		[SerializableField( "description" )]
		string m_description = null;

		[SerializableField( "item" )]
		protected Present m_item = null;

		[SerializableField( "createdAt" )]
		DateTime m_createdAt = default( DateTime );

		public int id { get { return m_id; } }
		public string description { get { return m_description; } }
		public Present item { get { return m_item; } }
		public DateTime createdAt { get { return m_createdAt; } }
	}

	[SubClass( PresentType.NONE )]
	public class NonePresent : IdPresent
	{
		public override string name { get { return string.Empty; } }
		public override SpriteRepresentation icon  { get { return null; } }
	}
	
	[SubClass( PresentType.BUILDING )]
	public class BuildingPresent : IdPresent
	{
		/// <summary>
		/// Looks up the definition on every access and does not cache it, and name and icon go
		/// through this lookup each time.
		/// </summary>
		public Models.Defs.BuildingParameterDef building { get { return Def<BuildingParameterDef>.Get( id ); } }
		public override string name { get { return building.building.name; } }
		public override SpriteRepresentation icon { get { return building.building.icon; } }
	}

	[SubClass( PresentType.ITEM )]
	public class ItemPresent : IdPresent
	{
		public Models.Defs.ItemDef item { get { return Def<ItemDef>.Get( id ); } }
		public override string name { get { return item.name; } }
		public override SpriteRepresentation icon { get { return item.icon; } }
	}

	[SubClass( PresentType.COIN )]
	public class CoinPresent : Present
	{
		public override string name { get { return GameString.GetString( Message.Common_msg.COIN ); } }
		public override SpriteRepresentation icon { get { return SpriteRepresentation.UI( "CB_UI_Icon_Coin02_A_001" ); } }
	}

	[SubClass( PresentType.GOLD )]
	public class GoldPresent : Present
	{
		public override string name { get { return GameString.GetString( Message.Common_msg.GOLD ); } }
		public override SpriteRepresentation icon { get { return SpriteRepresentation.UI( "CB_UI_Icon_Cash01_A_001" ); } }
	}

	[SubClass( PresentType.POINT )]
	public class PointPresent : Present
	{
		public override string name { get { return GameString.GetString( Message.Common_msg.BATTLE_POINT ); } }
		public override SpriteRepresentation icon { get { return SpriteRepresentation.UI( "CB_UI_Icon_Bp01_A_001" ); } }
	}
	
	/// <summary>
	/// Id-based presents keep "id,value" in the data string, so "12,3" gives id 12 and value 3.
	/// Data without a comma fails at parameters[1], and non-numeric parts make int.Parse throw.
	/// </summary>
	public abstract class IdPresent : Present
	{
		protected int id { get; private set; }

		protected override void OnDeserialize()
		{
			var parameters = data.Split( ',' );
			id = int.Parse( parameters[0] );
			value = int.Parse( parameters[1] );
		}
	}
	
	/// <summary>
	/// The "type" string in the data picks the concrete subclass through the SubClass attributes
	/// keyed by PresentType.
	/// </summary>
	[SuperClass( typeof( PresentType ), "type", SuperClassAttribute.Type.STRING )]
	public abstract class Present : IDeserializationHandler
	{
		[SerializableField( "value" )]
		protected string data = null;

		public abstract string name { get; }
		public abstract SpriteRepresentation icon { get; }

		/// <summary>
		/// The explicit interface member forwards to the virtual hook, so subclasses change the
		/// parsing by overriding OnDeserialize.
		/// </summary>
		void IDeserializationHandler.OnDeserialize() { OnDeserialize(); }

		public int value { get; protected set; }

		/// <summary>
		/// Treats the data as one integer, so "500" gives value 500. Null or non-numeric data makes
		/// int.Parse throw.
		/// </summary>
		protected virtual void OnDeserialize()
		{
			this.value = int.Parse( data );
		}
	}
}
