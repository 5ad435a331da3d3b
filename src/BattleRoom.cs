/*
 * Slides a four-player battle room panel in and out. The back button, display and four player
 * slots each move over half a second between their laid-out position and a point 800 units away.
 * Init records the laid-out positions on the first Show or Hide, and every later target is an
 * offset from them. Show and Hide both stop running tweens and snap everything home first, so
 * either one can cut the other off.
 */
using President.App;
using UnityEngine;

public class BattleRoom : BattleMiniPanel
{
    [SerializeField]
    GameObject BackButton;
    [SerializeField]
    GameObject Display;
    [SerializeField]
    GameObject Player1;
    [SerializeField]
    GameObject Player2;
    [SerializeField]
    GameObject Player3;
    [SerializeField]
    GameObject Player4;
    [SerializeField]
    GameObject Stadium;

    /// <summary>
    /// Laid-out local positions captured by Init; every slide target and off-screen start point is
    /// an offset from these.
    /// </summary>
    Vector3 backButtonPos;
    Vector3 displayPos;
    Vector3 player1Pos;
    Vector3 player2Pos;
    Vector3 player3Pos;
    Vector3 player4Pos;

    bool initialized;
    bool isFriendMatch;

    /// <summary>
    /// Reads the current positions as home, so it must run before anything has moved; Show and Hide
    /// call it on first use.
    /// </summary>
    void Init()
    {
        backButtonPos = BackButton.transform.localPosition;
        displayPos = Display.transform.localPosition;

        player1Pos = Player1.transform.localPosition;
        player2Pos = Player2.transform.localPosition;
        player3Pos = Player3.transform.localPosition;
        player4Pos = Player4.transform.localPosition;

        initialized = true;
    }

    /// <summary>
    /// Read by the next Show; Hide here does not clear it, so the value carries over until it is
    /// set again.
    /// </summary>
    public void SetFriendMatch( bool flag )
    {
        isFriendMatch = flag;
    }

    public override void Show()
    {
        if ( !initialized )
        {
            Init();
        }

        // Stopping in-flight tweens first keeps a half-finished Hide from still pulling objects
        // away while Show moves them back.
        iTween.Stop( BackButton );
        iTween.Stop( Display );
        iTween.Stop( Player1 );
        iTween.Stop( Player2 );
        iTween.Stop( Player3 );
        iTween.Stop( Player4 );

        ResetPosition();

        // Start off-screen and tween home; e.g. a home of (100, 50) starts at (-700, 50) and
        // reaches (100, 50) after 0.5 seconds.
        BackButton.transform.localPosition = backButtonPos + new Vector3(-800f, 0);
        iTween.MoveTo( BackButton, iTween.Hash(
            "position", backButtonPos, "time", 0.5f, "islocal", true));

        Display.transform.localPosition = displayPos + new Vector3( 0, 800);
        iTween.MoveTo( Display, iTween.Hash(
            "position", displayPos, "time", 0.5f, "islocal", true));

        Player1.transform.localPosition = player1Pos + new Vector3( -800, 800);
        iTween.MoveTo(Player1, iTween.Hash(
            "position", player1Pos, "time", 0.5f, "islocal", true));
        Player2.transform.localPosition = player2Pos + new Vector3( 800, 800);
        iTween.MoveTo(Player2, iTween.Hash(
            "position", player2Pos, "time", 0.5f, "islocal", true));

        Player3.transform.localPosition = player3Pos + new Vector3( -800, -800);
        Player4.transform.localPosition = player4Pos + new Vector3( 800, -800);

        // In a friend match only the top two slots fill; Player3 and Player4 stay parked at their
        // off-screen offsets.
        if (isFriendMatch == false)
        {
            iTween.MoveTo(Player3, iTween.Hash(
                "position", player3Pos, "time", 0.5f, "islocal", true));
            iTween.MoveTo(Player4, iTween.Hash(
                "position", player4Pos, "time", 0.5f, "islocal", true));
        }
    }

    public override void Hide()
    {
        if (!initialized)
        {
            Init();
        }

        iTween.Stop(BackButton);
        iTween.Stop(Display);
        iTween.Stop(Player1);
        iTween.Stop(Player2);
        iTween.Stop(Player3);
        iTween.Stop(Player4);

        // Snapping home first means the slide-out always begins from the laid-out positions, even
        // if Show's tween was cut off midway, so each object ends exactly at its offset from home.
        ResetPosition();

        iTween.MoveTo(BackButton, iTween.Hash(
                "position", backButtonPos + new Vector3(-800f,0), "time", 0.5f, "islocal", true));

        iTween.MoveTo(Display, iTween.Hash(
                "position", displayPos + new Vector3(0, 800), "time", 0.5f, "islocal", true));

        iTween.MoveTo(Player1, iTween.Hash(
                "position", player1Pos + new Vector3(-800, 800), "time", 0.5f, "islocal", true));
        iTween.MoveTo(Player2, iTween.Hash(
                "position", player2Pos + new Vector3(800, 800), "time", 0.5f, "islocal", true));

        iTween.MoveTo(Player3, iTween.Hash(
                "position", player3Pos + new Vector3(-800, -800), "time", 0.5f, "islocal", true));
        iTween.MoveTo(Player4, iTween.Hash(
                "position", player4Pos + new Vector3(800, -800), "time", 0.5f, "islocal", true));
    }

    void ResetPosition()
    {
        BackButton.transform.localPosition = backButtonPos;
        Display.transform.localPosition = displayPos;
        Player1.transform.localPosition = player1Pos;
        Player2.transform.localPosition = player2Pos;
        Player3.transform.localPosition = player3Pos;
        Player4.transform.localPosition = player4Pos;
    }
}
