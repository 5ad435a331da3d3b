/*
 * Wraps the Facebook SDK in a singleton component that is created on first access and kept across
 * scene loads; the static facebookEnabled switch turns most calls into no-ops. Initialize calls
 * FB.Init, and its completion starts PollScore, which every few seconds compares the player's
 * developmentScore with the score stored on Facebook and posts a higher one. FetchFriends runs
 * FetchFriendProcess, which loads app scores into a ranked friends list and then starts
 * FetchPictures to load profile pictures one by one. Requests are serialized through the shared
 * m_apiRequest busy flag: m_apiResult and m_fetchedTexture carry each result back to the waiting
 * coroutine, and m_pictureRequestId lets ClearCache invalidate picture loads still in flight.
 * Outcomes reach callers only through the public events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Facebook;

using President.App;
using President.Models;

namespace President
{
	// Facebookとの連携を担うコントローラー
	public class FacebookController : MonoBehaviour
	{
		/// <summary>
		/// Number of ranking entries requested when ConstantsDef is missing or its
		/// fbRankingShowCount is zero or less.
		/// </summary>
		private const int RANKING_LIMIT = 15;

        /// <summary>
        /// Seconds PollScore waits between checks.
        /// </summary>
        private const int POLL_WAIT_TIME = 10;

		/// <summary>
		/// Looked up through the Main singleton on every access rather than cached.
		/// </summary>
		protected Models.PlayerPrefsModel prefs {
			get {
				return SingletonBehaviour<Main>.Instance.playerPrefsModel;
			}
		}
	
		/// <summary>
		/// Receives result.Error, so a null or empty argument means the login succeeded.
		/// </summary>
		public event Action<string> OnFacebookLogin;
		public event Action<FBResult> OnFacebookAppRequest;
		public event Action<FBResult> OnFacebookSendFeed;
		/// <summary>
		/// Raised after a fresh fetch, after a cache hit and after every failure path, so listeners
		/// must inspect friends to tell these cases apart.
		/// </summary>
		public event Action OnFetchComplete;
		public event Action OnFetchProfilePictureComplete;

        public List<FBFriend> friends = new List<FBFriend>();

		private static FacebookController instance;
		/// <summary>
		/// Static and set only in OnDestroy, so once the component is destroyed Instance returns
		/// null from then on and the PollScore loop ends.
		/// </summary>
		private static bool destroyed = false;
		/// <summary>
		/// Busy flag set by CallAPI and LoadPictureAPI and cleared by their callbacks; the
		/// coroutines spin on it, which allows one request at a time.
		/// </summary>
		private bool m_apiRequest = false;
		private bool m_fetchingFriends = false;
		private Texture m_fetchedTexture;
		private string m_apiResult;
        private bool m_fetchingPictures;
        /// <summary>
        /// Generation counter captured by each picture load; ClearCache increments it so results
        /// from loads started earlier are dropped.
        /// </summary>
        private int m_pictureRequestId;
        /// <summary>
        /// Starts at -1 so the first poll with a logged-in session compares against Facebook unless
        /// the score itself is -1.
        /// </summary>
        private int m_lastScoreSent = -1;

        public static bool facebookEnabled = true;

		public static bool hasInstance {
			get {
				return instance != null;
			}
		}
		
		/// <summary>
		/// Creates the controller on demand on a new GameObject, but never recreates it after it
		/// has been destroyed.
		/// </summary>
		public static FacebookController Instance {
			get {
				if (destroyed)
					return null;
						
				if (instance == null) {
					var go = new GameObject ("FacebookController");
					instance = go.AddComponent<FacebookController> ();
					// シーンを移動しても破棄しない
					DontDestroyOnLoad (go);
				}
			
				return instance;
			}
		}

		private void OnDestroy ()
		{
			destroyed = true;
		}

		public class FBFriend
		{
			public string id;
			public string name;
			public int rank;
			public int score;
			public Texture profilePicture;
			
			public FBFriend(string id, string name, int score, Texture profilePicture, int rank)
			{
				this.id = id;
				this.name = name;
				this.score = score;
				this.rank = rank;
				this.profilePicture = profilePicture;
			}
		}

		/// <summary>
		/// Does nothing when Facebook is disabled; otherwise OnInitComplete runs once the SDK
		/// finishes initializing.
		/// </summary>
		public void Initialize ()
		{
			Debug.Log("Initializing Facebook...");

            if (!facebookEnabled)
                return;

			FB.Init(this.OnInitComplete, this.OnHideUnity);
		}

		/// <summary>
		/// Score polling starts only after the SDK is initialized, so API calls in PollScore never
		/// run before init.
		/// </summary>
		private void OnInitComplete() {
			Debug.Log("Facebook initialized.");
            FB.ActivateApp();
            StartCoroutine(PollScore());
		}

        /// <summary>
        /// On resume (pauseStatus false) the app is reactivated, or initialization is retried if it
        /// never completed.
        /// </summary>
        void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus == false)
            {
                if (FB.IsInitialized)
                    FB.ActivateApp();
                else
                    Initialize();
            }
        }
		
		public enum LoginState
		{
			SUCCESS,
			ALREADY_LOGIN
		}
		
		/// <summary>
		/// When disabled, returns ALREADY_LOGIN without raising any event; when already logged in,
		/// runs OnLoginComplete immediately so listeners still receive the login event and the
		/// mission check.
		/// </summary>
		public LoginState Login ()
		{
            if (!facebookEnabled)
                return LoginState.ALREADY_LOGIN;

			if (isLoggedIn) {
				Debug.Log ("Already logged in.");
				OnLoginComplete (new FBResult("already logged in", null));
				return LoginState.ALREADY_LOGIN;
			}

			FB.Login ("public_profile,user_friends,email,publish_actions", this.OnLoginComplete);

			return LoginState.SUCCESS;
		}

        /// <summary>
        /// userKey is always empty, and accountName is "0" when Facebook is disabled.
        /// </summary>
        public AccountUtil.AuthInfo GetAuthInfo()
        {
            var info = new AccountUtil.AuthInfo();
            info.accountName = userId;
            info.key = userKey;
            info.platformKey = FB.AccessToken;
            info.isFacebook = true;
            return info;
        }

		public void SendAppRequest(string title, string message)
        {
            if (!facebookEnabled)
                return;

            FB.AppRequest(message: message,
                          filters: null,
                          excludeIds: null,
                          maxRecipients: null,
                          data: string.Empty,
                          title: title,
                          callback: OnAppRequest);
		}

        /// <summary>
        /// The share link is fbShareLinkUrl unless fbShareLinkToApp is set, in which case it is the
        /// apps.facebook.com page built from FB.AppId; the caption text is passed twice, once
        /// directly and once as textCaption.
        /// </summary>
        public void SendFeed(string caption)
        {
            if (!facebookEnabled)
                return;

            string textCaption = caption;

            
            FacebookDelegate callback = this.OnSendFeed;

            FB.Feed(
                (string.Empty),
                (!Models.Defs.ConstantsDef.Instance.fbShareLinkToApp ?
                        Models.Defs.ConstantsDef.Instance.fbShareLinkUrl : "http://apps.facebook.com/" + FB.AppId),
                caption,
                textCaption,
                string.Empty,
                Models.Defs.ConstantsDef.Instance.fbSharePictureUrl,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                null,
                callback
            );
        }

		public string userId
		{
			get
            {
                if (!facebookEnabled)
                    return "0";
				return FB.UserId;
			}
		}

        public string userKey
        {
            get
            {
                return string.Empty;
            }
        }

        public bool isLoggedIn
        {
            get
            {
                if (!facebookEnabled)
                    return false;
                return FB.IsLoggedIn;
            }
        }

		/// <summary>
		/// Returns the cached list without refreshing whenever friends is non-empty; call
		/// ClearCache first to force a reload. When not logged in, OnFetchComplete fires with the
		/// list left empty.
		/// </summary>
		public void FetchFriends ()
		{
            if (!facebookEnabled)
                return;

			if (m_fetchingFriends)
				return;

            if (friends.Count != 0)
            {
                Debug.Log("Already fetched, using cache.");
                
                OnFBFetchComplete();

                return;
            }

			Debug.Log ("Fetching facebook friends...");

            if (!isLoggedIn)
            {
                Debug.Log("Error: not logged in.");
                OnFBFetchComplete();
                return;
            }

            // Stops any picture coroutine still running and invalidates its pending loads before a
            // new fetch begins.
            ClearCache();

			m_fetchingFriends = true;
			StartCoroutine(FetchFriendProcess ());
		}

		private IEnumerator FetchFriendProcess ()
		{
            // For example, fbRankingShowCount 20 gives 20; a value of 0 or a missing ConstantsDef
            // gives 15.
            int count = (Models.Defs.ConstantsDef.Instance != null && Models.Defs.ConstantsDef.Instance.fbRankingShowCount > 0) ? Models.Defs.ConstantsDef.Instance.fbRankingShowCount : RANKING_LIMIT;
            
			CallAPI (string.Format("/v2.0/app/scores?fields=score,user.limit({0})", count), HttpMethod.GET);
			
			// Waits until CallAPI's callback clears the busy flag.
			while (m_apiRequest) {
				yield return null;
			}

			// Null means the request failed and CallAPI has already shown the network error
			// dialog.
			if (m_apiResult == null) {
				ClearCache ();
				m_fetchingFriends = false;
                OnFBFetchComplete();
				yield break;
			}

			var response = FBUtil.DeserializeScores (m_apiResult);

            foreach (Dictionary<string, object> score in response)
            {
                Dictionary<string, object> user = (Dictionary<string, object>)score["user"];
                string name = (string)user["name"];

                name = name.GetFirstWord();

                string id = (string)user["id"];
                
                // Convert.ToInt32 accepts whatever numeric type the deserializer boxed; rank stays
                // 0 until the sort below assigns it.
                this.friends.Add (new FBFriend (id, name, System.Convert.ToInt32(score["score"]), null, 0));
                
                Debug.Log (id + " " + name + " " + score["score"]);
            }

            // スコア順に並び替え
            this.friends = this.friends.OrderByDescending(x => x.score).ToList();
            
            // 順位を付与
            for (int i = 0; i < this.friends.Count; i++)
            {
                // OrderByDescending is stable, so tied scores keep API order and get consecutive
                // ranks: scores 50, 80, 50 become 80 at rank 1 and the two 50s at ranks 2 and 3.
                this.friends[i].rank = i + 1;
            }

			m_fetchingFriends = false;
            // The list is reported before any picture arrives; each picture later triggers
            // OnFetchProfilePictureComplete.
            OnFBFetchComplete();
            // Started by name so that ClearCache's StopCoroutine("FetchPictures") can stop it.
            StartCoroutine("FetchPictures");
		}

        private IEnumerator FetchPictures ()
        {
            m_fetchingPictures = true;

            for (int i = 0; i < this.friends.Count; i++)
            {

                // Cleared by ClearCache, which ends the loop between pictures.
                if (!m_fetchingPictures)
                {
                    yield break;
                }

                Debug.Log ("Fetching profile picture...");

                // 画像は FBUtil で取得
                LoadPictureAPI (FBUtil.GetPictureURL(this.friends[i].id, 128, 128, null));

                while (m_apiRequest)
                {
                    yield return null;
                }

                // A failed picture discards the whole list, including pictures already loaded, and
                // reports completion with an empty list.
                if (m_fetchedTexture == null)
                {
                    ClearCache ();
                    m_fetchingFriends = false;
                    OnFBFetchComplete();
                    yield break;
                }

                this.friends[i].profilePicture = m_fetchedTexture;
                // Reset so that the null check on the next iteration reflects only the next load.
                m_fetchedTexture = null;
                Debug.Log ("Fetched profile picture " + this.friends[i].id);
                
                OnFBFetchProfileComplete();
            }
			
            m_fetchingPictures = false;
        }

		/// <summary>
		/// Textures are Unity objects that clearing the list would not free, so each one is
		/// destroyed explicitly.
		/// </summary>
		public void ClearCache ()
		{
            if (!facebookEnabled)
                return;

			if (m_fetchingPictures)
			{
				StopCoroutine("FetchPictures");
                m_fetchingPictures = false;
                // Makes callbacks from loads already in flight ignore their results.
                m_pictureRequestId++;
			}

			foreach (var tex in friends.Select(x => x.profilePicture).Where(x => x != null))
			{
				Destroy(tex);
			}
			
			friends.Clear();
		}

		/// <summary>
		/// Keeps a single result slot: on error m_apiResult becomes null and a network error dialog
		/// is shown; otherwise it holds the response text.
		/// </summary>
		private void CallAPI (string api, HttpMethod method)
		{
            if (!facebookEnabled)
                return;

			m_apiRequest = true;
			
			FB.API(api, method, res => {
                if (!string.IsNullOrEmpty(res.Error))
                {
					m_apiResult = null;
					
					GameUI.Instance.ShowAlertDialog(GameString.GetString(Message.Common_msg.RANKING_NETWORK_ERROR_MESSAGE), () => {} );
					
					m_apiRequest = false;
					return;
				}
                Debug.Log("Received: " + res.Text);
				m_apiResult = res.Text;
				m_apiRequest = false;
			});
		}

		/// <summary>
		/// Logs success in every case, but sets isConnectedToFacebook only when the error is null
		/// or empty, and advances the mission condition only if the SDK now reports a login.
		/// </summary>
		private void OnLoginComplete (FBResult result)
		{
			Debug.Log ("Login successful.");

            if (string.IsNullOrEmpty(result.Error))
                prefs.isConnectedToFacebook = true;

			if (OnFacebookLogin != null) {
				OnFacebookLogin (result.Error);
			}

			if(Session.current != null && Session.current.missions != null && isLoggedIn)
			{
				Session.current.missions.CheckCondition<ConnectFacebookCondition>(null, 1);
			}
		}

		private void OnAppRequest (FBResult result)
		{
			if (OnFacebookAppRequest != null) {
				OnFacebookAppRequest (result);
			}
		}

		private void OnSendFeed (FBResult result)
		{
			if (OnFacebookSendFeed != null) {
				OnFacebookSendFeed (result);
			}
		}

        private void OnFBFetchComplete ()
        {
            if (OnFetchComplete != null)
            {
                OnFetchComplete();
            }
        }

        private void OnFBFetchProfileComplete()
        {
            if (OnFetchProfilePictureComplete != null)
            {
                OnFetchProfilePictureComplete();
            }
        }

        public void Logout()
        {
            if (!facebookEnabled)
                return;

            // The preference is cleared before the SDK logout; the cached friends list is kept.
            prefs.isConnectedToFacebook = false;

            FB.Logout();
        }

        /// <summary>
        /// Prices come from a fixed product-id table in USD; an unknown id is logged with a cost of
        /// 0.
        /// </summary>
        public void LogPurchase(string productId)
        {
            float cost = 0.0f;
            string currency = "USD";

            switch (productId) {
                case "jp.selrovio.dtsd.diamond10":
                    cost = 0.99f;
                    break;
                case "jp.selrovio.dtsd.diamond52":
                    cost = 5.99f;
                    break;
                case "jp.selrovio.dtsd.diamond105":
                    cost = 9.99f;
                    break;
                case "jp.selrovio.dtsd.diamond330":
                    cost = 29.99f;
                    break;
                case "jp.selrovio.dtsd.diamond600":
                    cost = 49.99f;
                    break;
                case "jp.selrovio.dtsd.diamond1250":
                    cost = 99.99f;
                    break;
            }

            FB.AppEvents.LogPurchase(cost, currency);
        }

        /// <summary>
        /// Handler required by FB.Init; it takes no action.
        /// </summary>
        private void OnHideUnity(bool isGameShown)
        {
        }

        private IEnumerator PollScore ()
        {
            while (!destroyed)
            {
                if (Session.current != null && Session.current.user != null)
                {
                    Debug.Log("FB: Last score sent: " + m_lastScoreSent + ", now: " + Session.current.user.developmentScore);
                }
                else
                {
                    Debug.Log("FB: Session is null. Waiting..");
                }

                // A score check runs only when a session user exists, the player is logged in, and
                // the score differs from the last one confirmed as sent.
                if (Session.current != null && Session.current.user != null && isLoggedIn && m_lastScoreSent != Session.current.user.developmentScore)
                {
                    Debug.Log("FB: Trying to send score...");
                    // get user score first

                    bool requesting = true;
                    string txresult = null;

                    // Local function that writes the captured requesting and txresult variables;
                    // the coroutine waits on requesting.
                    void callback(FBResult result)
                    {
                        if (result.Error != null)
                        {
                            txresult = null;
                            requesting = false;
                            return;
                        }

                        requesting = false;
                        txresult = result.Text;
                    }

                    FB.API("/v2.0/me/scores?fields=score,user", Facebook.HttpMethod.GET, callback);

                    while (requesting)
                    {
                        yield return null;
                    }

                    // The score is sent when the read failed, when no score is stored, or when the
                    // stored score is lower. For example, stored 120 against local 150 sends 150;
                    // stored 200 against local 150 records 150 as sent and skips.
                    bool shouldSend = false;
                    if (!string.IsNullOrEmpty(txresult))
                    {
                        List<object> score = FBUtil.DeserializeScores(txresult);

                        var storedScore = score.FirstOrDefault();

                        if (storedScore != null)
                        {
                            var dictScore = (Dictionary<string, object>)storedScore;

                            if (Convert.ToInt32(dictScore["score"]) < Session.current.user.developmentScore)
                            {
                                shouldSend = true;
                            }
                            else
                            {
                                m_lastScoreSent = Session.current.user.developmentScore;
                                Debug.Log("FB: Facebook score is lower than record, discarding...");
                            }
                        }
                        else
                        {
                            shouldSend = true;
                        }
                    }
                    else
                    {
                        shouldSend = true;
                    }

                    if (shouldSend)
                    {
                        Dictionary<string, string> query = new Dictionary<string, string>();

                        query["score"] = Session.current.user.developmentScore.ToString();

                        // Captured so that m_lastScoreSent records the value actually posted even
                        // if developmentScore changes before the callback runs.
                        int scoreSent = Session.current.user.developmentScore;

                        void callback2(FBResult r)
                        {
                            if (!string.IsNullOrEmpty(r.Error))
                            {
                                Debug.Log("FB: Failed to send facebook score: " + r.Error);
                            }
                            else
                            {
                                m_lastScoreSent = scoreSent;
                                Debug.Log("FB: Sent facebook score: " + scoreSent.ToString());
                            }
                        }
                        
                        // The post is not awaited; m_lastScoreSent changes only when it succeeds,
                        // so a failed post is retried on a later poll.
                        FB.API("/me/scores", HttpMethod.POST, callback2, query);
                    }
                }

                yield return new WaitForSeconds(POLL_WAIT_TIME);
            }
        }

		/// <summary>
		/// Downloads the image URL; if ClearCache has run since the load started, it exits without
		/// touching the shared state.
		/// </summary>
		private IEnumerator LoadPictureEnumerator (string url)
		{
			int requestId = m_pictureRequestId;
			var www = new WWW(url);
			yield return www;
			if (requestId != m_pictureRequestId)
				yield break;
			m_fetchedTexture = www.texture;
			
			m_apiRequest = false;
		}

		/// <summary>
		/// Works in two steps: the Graph call returns data holding the picture URL, and
		/// LoadPictureEnumerator then downloads that URL and clears the busy flag.
		/// </summary>
		private void LoadPictureAPI (string url)
		{
			m_apiRequest = true;
			int requestId = m_pictureRequestId;
			
			FB.API(url, HttpMethod.GET, result => {
				if (requestId != m_pictureRequestId)
					return;
				if (result.Error != null)
				{
					m_apiResult = null;
					m_fetchedTexture = null;
					GameUI.Instance.ShowAlertDialog(GameString.GetString(Message.Common_msg.RANKING_NETWORK_ERROR_MESSAGE), () => {} );
					
					m_apiRequest = false;
					return;
				}
				
				var profilePicture = FBUtil.DeserializePictureURLString(result.Text);
				
				StartCoroutine(LoadPictureEnumerator(profilePicture));
			});
		}
	}
}
