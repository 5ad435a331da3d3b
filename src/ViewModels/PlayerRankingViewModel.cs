/*
 * Holds the state of the ranking screen: the tab shown, the pages of players loaded so far, the
 * Facebook friend list, the player's own row and the visit balloon. ChangeState resets paging and
 * clears both lists, and each AppendPlayers call then adds a page and advances page, so the tab is
 * switched before loading. Player rows call back into this object to move the balloon and to raise
 * OnVisit. The constructor subscribes to Facebook login and Dispose unsubscribes and clears the
 * Facebook cache, so Dispose must run when the screen closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using President.Models;
using President.Models.Defs;
using Message;
using President.Views;

namespace President.ViewModels
{
		public class PlayerRankingViewModel : ViewModel
		{
				public enum State
				{
						All,
						MyCompany,
						EnemyCompany,
						Friends,
						FBFriends,
				}

				public CommandWithArg OnTab = (s) => { };

				//ランキング切り替え
				public Command OnChangeRanking = () => { };

				//スクロール終了
				public Command OnScrollEnd = () => { };

				//指定したプレイヤーのユーザーページへ遷移する
				public Action<UserRankModel> OnVisit = (m) => { };

				//バナーボタン
				public Command OnBanner = () => { };

				private State m_state;
				/// <summary>
				/// Starts at 1 and rises by one per appended page, e.g. after two appends it reads
				/// 3; ChangeState puts it back to 1.
				/// </summary>
				private int m_page = 1;
				private PlayerViewModel m_balloon;
				private List<PlayerViewModel> m_players = new List<PlayerViewModel>();
				private List<FBPlayerViewModel> m_fbPlayers = new List<FBPlayerViewModel>();
				private Vector3 m_BalloonPosition = Vector3.zero;
				private OwnRankViewModel m_ownViewModel;
				private bool m_showLastWeek;
				private SpriteRepresentation m_bannerImage;
				private DateTime m_endAt;
				private bool m_isEos;

				public PlayerRankingViewModel()
				{
						//FBフレンドログイン
						FacebookController.Instance.OnFacebookLogin += this.OnFBLogin;

						// Flags the ranking as opened and rechecks the ShowRankingCondition
						// mission only when the session has missions loaded.
						if (Session.current.missions != null) 
{
						Session.current.SetFlgRankingOpen ();
						Session.current.missions.CheckCondition<ShowRankingCondition>();
}
}

public State state { get { return m_state; } }

bool showAll { get { return m_state == State.All; } }
bool showMyCompany { get { return m_state == State.MyCompany; } }
bool showEnemyCompany { get { return m_state == State.EnemyCompany; } }
bool showFriends { get { return m_state == State.Friends; } }
bool showFBFriends { get { return m_state == State.FBFriends; } }
/// <summary>
/// True only when Facebook is logged in and friends ranking is not disabled in the session.
/// </summary>
public bool isLoggedIn { get { return FacebookController.Instance.isLoggedIn && !Session.current.disableFb.friendsRank; } }

public bool isMyCompanyZach{ get { return Session.current.user.company.id == CompanyDef.Zach.id; } }

public int page { get { return m_page; } }

List<PlayerViewModel> players { get { return m_players; } }
List<FBPlayerViewModel> fbPlayers { get { return m_fbPlayers; } }
PlayerViewModel balloon { get { return m_balloon; } }
Vector3 balloonPosition { get { return m_BalloonPosition; } }
bool showVisitBalloon{ get { return m_balloon != null; } }
OwnRankViewModel own { get { return m_ownViewModel; } }
public int playerCount { get { return m_players.Count; } }


public bool showLastWeek { get { return m_showLastWeek; } }
public SpriteRepresentation bannerImage { get { return m_bannerImage; } }

public string endsInTime { get {
// Measures from the provider's current time to the stored end time; once the end has passed it
// shows "-".
var timeDiff = m_endAt - TimeProvider.time;
if( timeDiff >= TimeSpan.Zero ) return TimeFormatter.FormatTimeSpanForRanking( timeDiff );
return "-";
}
}

public bool isEos { get {
return m_isEos;
}
}


public override void Dispose () {
//FBログインコールバック破棄
FacebookController.Instance.OnFacebookLogin -= this.OnFBLogin;
FacebookController.Instance.ClearCache();
}

public void SetEndAt( DateTime endAt ) { m_endAt = endAt; }
public void SetLastRanking( bool showLastWeek ) { m_showLastWeek = showLastWeek;  }
public void SetBanner( SpriteRepresentation image ) { m_bannerImage = image; }


public void SetOwnRankInfo(int rank, int point)
{
m_ownViewModel = new OwnRankViewModel(rank, point);
}

public void AppendPlayers(IEnumerable<UserRankModel> players, bool isEos)
{
// Each row keeps a reference to this object for balloon and visit callbacks. Rows are appended, so
// the list grows page by page until ChangeState clears it.
List<PlayerViewModel> addPlayers = players.Select(p => new PlayerViewModel(this, p)).ToList();
m_players.AddRange(addPlayers);
m_isEos = isEos;
m_page++;

SetDirty();
}

public void PopulateFBFriends()
{
// Appends to any friends already listed, then loads pictures for all of them, so a second call
// without ChangeState lists the friends again.
var friends = FacebookController.Instance.friends.Select(x => new FBPlayerViewModel(x)).ToList();
m_fbPlayers.AddRange(friends);
RefreshFBPictures();
SetDirty();
}

//プロフィール画像の反映
public void RefreshFBPictures()
{
// Rows that already have a material skip the work, so calling again only picks up pictures that
// arrived since the last call.
foreach (var player in m_fbPlayers) {
player.LoadProfilePicture();
}
}


protected void OnFBLogin(string error)
{
// The error text is not examined; any login outcome just marks the view dirty so isLoggedIn is
// reread.
SetDirty();
}


public void ChangeState(State state)
{
// Resets paging, both lists, the balloon and the end-of-list flag together, so a new tab starts
// loading from page 1.
m_page = 1; 
m_state = state;
m_players.Clear();
m_fbPlayers.Clear();
m_balloon = null;
m_isEos = false;
}

public void ChangeVisitBalloonState (PlayerViewModel model, Transform transform)
{
m_balloon = model;
if (transform) {
// Vector3.back is (0,0,-1), so a row at (10,5,0) places the balloon at (10,5,-200). With a null
// transform the previous position is kept.
m_BalloonPosition = transform.position + Vector3.back * 200f;
}
SetDirty();
}

public void OnScrollStart()
{
//ビジターバルーンを消す
ChangeVisitBalloonState(null,null);
}
}
}
