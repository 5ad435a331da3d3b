/*
 * Drives a two-player battle room panel in which the back button, display and two players slide in
 * and out, and thunder and VS effects mark a found opponent and the battle start. In a normal
 * match, Show brings both players and both effects in at once. In a friend match only Player1
 * enters, 80 units low, until SearchEnemyTeam brings Player2 in, grows the effects and sets
 * isTeamMatched. StartBattle waits for that flag in a friend match before pushing the players
 * aside and calling its callback. Hide clears the match flags and bumps hideCount, so a search
 * started before it does not record a match.
 */
using President.App;
using System;
using System.Collections;
using UnityEngine;

public class BattleRoomFor1on1 : BattleMiniPanel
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
    GameObject ThunderEffect;
    [SerializeField]
    GameObject VSEffect;

    Vector3 backButtonPos;
    Vector3 displayPos;
    Vector3 player1Pos;
    Vector3 player2Pos;

    bool initialized;
    bool isFriendMatch;
    /// <summary>
    /// Set only by SearchEnemyTeamEffect once its entrance finishes; StartBattleEffect waits on it
    /// in friend matches.
    /// </summary>
    bool isTeamMatched;
    /// <summary>
    /// Counts Hide calls; a coroutine compares it with the value it saw at start to tell whether
    /// the panel was hidden meanwhile.
    /// </summary>
    int hideCount;

    /// <summary>
    /// Reads the current positions as home, so it runs on the first Show or Hide before anything is
    /// moved.
    /// </summary>
    void Init()
    {
        backButtonPos = BackButton.transform.localPosition;
        displayPos = Display.transform.localPosition;

        player1Pos = Player1.transform.localPosition;
        player2Pos = Player2.transform.localPosition;

        initialized = true;
    }

    public void SetFriendMatch(bool flag)
    {
        isFriendMatch = flag;
    }

    public override void Show()
    {
        if (initialized == false)
        {
            Init();
        }

        iTween.Stop(BackButton);
        iTween.Stop(Display);
        iTween.Stop(Player1);
        iTween.Stop(Player2);

        ResetPosition();

        BackButton.transform.localPosition = backButtonPos + new Vector3(-800f, 0);
        iTween.MoveTo(BackButton, iTween.Hash(
                "position", backButtonPos, "time", 0.5f, "islocal", true));

        Display.transform.localPosition = displayPos + new Vector3(0, 800);
        iTween.MoveTo(Display, iTween.Hash(
                "position", displayPos, "time", 0.5f, "islocal", true));

        // Player1 enters from 800 units left; in a friend match it stops 80 units below home
        // instead of at home.
        Player1.transform.localPosition = player1Pos + new Vector3( -800, 0);
        if (isFriendMatch == false)
        {
            iTween.MoveTo(Player1, iTween.Hash(
                "position", player1Pos, "time", 0.5f, "islocal", true));
        }
        else
        {
            iTween.MoveTo(Player1, iTween.Hash(
                "position", MoveToCenterY(player1Pos), "time", 0.5f, "islocal", true));
        }

        // In a friend match Player2 is left 800 units to the right until SearchEnemyTeamEffect
        // slides it in.
        Player2.transform.localPosition = player2Pos + new Vector3( 800, 0);
        if (isFriendMatch == false)
        {
            iTween.MoveTo(Player2, iTween.Hash(
                "position", player2Pos, "time", 0.5f, "islocal", true));
        }

        // Effects start at full size in a normal match and at zero in a friend match, where
        // SearchEnemyTeamEffect grows them later.
        if (isFriendMatch == true)
        {
            ThunderEffect.transform.localScale = Vector3.zero;
            VSEffect.transform.localScale = Vector3.zero;
        }
        else
        {
            ThunderEffect.transform.localScale = Vector3.one;
            VSEffect.transform.localScale = Vector3.one;
        }
    }

    public override void Hide()
    {
        if (initialized == false)
        {
            Init();
        }

        iTween.Stop(BackButton);
        iTween.Stop(Display);
        iTween.Stop(Player1);
        iTween.Stop(Player2);

        // Snapping home first makes every slide-out start from the laid-out positions, even when a
        // Show or search tween was cut off.
        ResetPosition();

        iTween.MoveTo(BackButton, iTween.Hash(
                "position", backButtonPos + new Vector3(-800f, 0), "time", 0.5f, "islocal", true));

        iTween.MoveTo(Display, iTween.Hash(
                "position", displayPos + new Vector3(0, 800), "time", 0.5f, "islocal", true));

        iTween.MoveTo(Player1, iTween.Hash(
                "position", player1Pos + new Vector3(-800, 0), "time", 0.5f, "islocal", true));
        iTween.MoveTo(Player2, iTween.Hash(
                "position", player2Pos + new Vector3(800, 0), "time", 0.5f, "islocal", true));

        // Clearing the flags here means a later Show runs as a normal match unless SetFriendMatch
        // is called again first.
        isFriendMatch = false;
        isTeamMatched = false;
        hideCount++;
    }
    /// <summary>
    /// Only lowers y by 80; e.g. (0, 120, 0) becomes (0, 40, 0).
    /// </summary>
    Vector3 MoveToCenterY(Vector3 from)
    {
        return new Vector3(from.x, from.y - 80f, from.z);
    }

    /// <summary>
    /// ContextMenu lets this be run from the component's inspector menu; outside a friend match it
    /// does nothing.
    /// </summary>
    [ContextMenu("SearchEnemyTeam")]
    public void SearchEnemyTeam()
    {
        if ( isFriendMatch == true )
        {
            UnityUtils.InvokeAfterSeconds(Main.Instance, 0.1f, () =>
            {
                StartCoroutine( SearchEnemyTeamEffect() );
            });
        }
    }

    IEnumerator SearchEnemyTeamEffect()
    {
        // Already matched, so the entrance is not replayed on a repeated search.
        if ( isTeamMatched == true )
        {
            yield break;
        }

        int startHideCount = hideCount;

        // Player1 rises from its lowered spot and Player2 slides in from off-screen, both easing
        // into home over 1 second.
        iTween.MoveTo(Player1, iTween.Hash(
            "position", player1Pos, "time", 1, "islocal", true, "easeType", iTween.EaseType.easeInQuad));        
        iTween.MoveTo(Player2, iTween.Hash(
            "position", player2Pos, "time", 1, "islocal", true, "easeType", iTween.EaseType.easeInQuad));

        // 번개와 VS가 나타나는 이펙트
        iTween.ScaleTo(ThunderEffect, iTween.Hash(
            "scale", Vector3.one, "time", 1.0f, "delay", 0.5f));
        iTween.ScaleTo(VSEffect, iTween.Hash(
            "scale", Vector3.one, "time", 1.0f, "delay", 0.5f));

        // 양쪽 유저가 들어오는 연출이 끝나고 매칭된 이펙트를 보여주기까지의 텀.
        yield return new WaitForSeconds(1.5f);

        // If Hide ran during the 1.5-second wait, hideCount has moved on and the match is not
        // recorded, so a hidden panel is not left marked as matched.
        if (startHideCount == hideCount)
        {
            isTeamMatched = true;
        }
    }

    [ContextMenu("StartBattle")]
    public void StartBattle()
    {
        UnityUtils.InvokeAfterSeconds(Main.Instance, 0.1f, ()=>
        {
            StartCoroutine( StartBattleEffect(() => { }));
        });        
    }

    /// <summary>
    /// Starts at once, unlike the parameterless overload, which goes through a 0.1-second
    /// InvokeAfterSeconds and passes an empty callback.
    /// </summary>
    public void StartBattle(Action onComplete)
    {
        StartCoroutine( StartBattleEffect( onComplete ) );
    }

    IEnumerator StartBattleEffect(Action onComplete)
    {
        // 매칭 기다림
        int timeOut = 0;
        // Normal matches skip this loop. It makes one pass per frame, and timeOut++ compares the
        // old value, so passes 0 through 300 yield and the check at 301 gives up, calling
        // onComplete without the push-out.
        while (isTeamMatched == false && isFriendMatch == true)
        {
            if (timeOut++ > 300)
            {
                onComplete.Invoke();
                yield break;
            }

            yield return null;
        }

        // 플레이어, 적 옆으로 밀려나는 효과들
        iTween.MoveAdd(Player1, iTween.Hash(
            "x", -500, "time", 1.0f, "islocal", true, "easeType", iTween.EaseType.easeInBack, "delay", 1));
        iTween.MoveAdd(Player2, iTween.Hash(
            "x", 500, "time", 1.0f, "islocal", true, "easeType", iTween.EaseType.easeInBack, "delay", 1));
        iTween.ScaleTo(ThunderEffect, iTween.Hash(
            "y", 0, "time", 1.0f, "easeType", iTween.EaseType.easeInBack));
        iTween.ScaleTo(VSEffect, iTween.Hash(
            "scale", Vector3.zero, "time", 1.0f, "easeType", iTween.EaseType.easeInBack));

        // onComplete runs after this 1 second, about when the delayed player moves begin.
        yield return new WaitForSeconds(1.0f);

        onComplete.Invoke();
    }

    void ResetPosition()
    {
        BackButton.transform.localPosition = backButtonPos;
        Display.transform.localPosition = displayPos;
        Player1.transform.localPosition = player1Pos;
        Player2.transform.localPosition = player2Pos;
    }
}
