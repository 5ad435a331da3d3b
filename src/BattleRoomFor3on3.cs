/*
 * Animates a 3-on-3 battle room panel: a back button, a display and six player slots slide in from
 * off-screen on Show and out on Hide, relative to home positions captured once from the scene
 * layout. Players 1–3 enter from above and players 4–6 from below. In a friend match the top team
 * stops 80 units below home, the bottom team stays off-screen and the thunder and VS effects are
 * hidden, until SearchEnemyTeam plays the matching animation and sets isTeamMatched. StartBattle
 * waits for that flag in friend matches, pushes both teams off sideways and shrinks the effects,
 * then calls its callback. Hide cancels any search and clears both flags, so SetFriendMatch must
 * be called again before each friend-match Show.
 */
using System;
using System.Collections;

using UnityEngine;

using President;
using President.App;
using System.Collections.Generic;

public class BattleRoomFor3on3 : BattleMiniPanel
{
	[SerializeField]
	private GameObject BackButton;
	[SerializeField]
	private GameObject Display;
	[SerializeField]
	private GameObject Player1;
	[SerializeField]
	private GameObject Player2;
	[SerializeField]
	private GameObject Player3;
	[SerializeField]
	private GameObject Player4;
	[SerializeField]
	private GameObject Player5;
	[SerializeField]
	private GameObject Player6;
	[SerializeField]
	private GameObject ThunderEffect;
	[SerializeField]
	private GameObject VSEffect;
	
	/// <summary>
	/// Home local positions recorded by Init; every Show, Hide and effect tween is computed as an
	/// offset from these.
	/// </summary>
	private Vector3 backButtonPos;
	private Vector3 displayPos;
	private Vector3 player1Pos;
	private Vector3 player2Pos;
	private Vector3 player3Pos;
	private Vector3 player4Pos;
	private Vector3 player5Pos;
	private Vector3 player6Pos;
	
	/// <summary>
	/// Guards Init so home positions are captured only once, on the first Show or Hide, before any
	/// tween has moved the objects.
	/// </summary>
	private bool initialized = false;
	private bool isFriendMatch = false;
	/// <summary>
	/// Set by SearchEnemyTeamEffect once its animation has had time to finish; StartBattleEffect
	/// polls it in friend matches.
	/// </summary>
	private bool isTeamMatched = false;
	/// <summary>
	/// Kept so Hide can stop a search animation still in progress.
	/// </summary>
	private Coroutine searchEnemyTeamRoutine;
	
	/// <summary>
	/// Must run before anything moves the objects; running it later would record an off-screen or
	/// mid-tween position as home.
	/// </summary>
	private void Init ()
	{
		this.backButtonPos = this.BackButton.transform.localPosition;
		this.displayPos = this.Display.transform.localPosition;
		this.player1Pos = this.Player1.transform.localPosition;
		this.player2Pos = this.Player2.transform.localPosition;
		this.player3Pos = this.Player3.transform.localPosition;
		this.player4Pos = this.Player4.transform.localPosition;
		this.player5Pos = this.Player5.transform.localPosition;
		this.player6Pos = this.Player6.transform.localPosition;
		this.initialized = true;
	}
	
	public void SetFriendMatch(bool flag)
	{
		this.isFriendMatch = flag;
	}
	
	public override void Show ()
	{
		if (this.initialized == false) {
			this.Init ();
		}
		
		// Stops tweens still running from an earlier Show or Hide so they do not fight the new
		// ones for the same transforms.
		iTween.Stop (this.BackButton);
		iTween.Stop (this.Display);
		iTween.Stop (this.Player1);
		iTween.Stop (this.Player2);
		iTween.Stop (this.Player3);
		iTween.Stop (this.Player4);
		iTween.Stop (this.Player5);
		iTween.Stop (this.Player6);
		
		this.ResetPosition();
		
		// BackButton
		this.BackButton.transform.localPosition = this.backButtonPos + new Vector3 (-800, 0);
		iTween.MoveTo (this.BackButton, iTween.Hash ("position", this.backButtonPos,
													 "time", 0.5f,
													 "islocal", true));	
		// Display
		this.Display.transform.localPosition = this.displayPos + new Vector3 (0, 800);								
		iTween.MoveTo (this.Display, iTween.Hash ("position", this.displayPos,
												   "time", 0.5f,
												   "islocal", true));	
		// Player1
		this.Player1.transform.localPosition = this.player1Pos + new Vector3 (-800, 800);
		this.Player2.transform.localPosition = this.player2Pos + new Vector3 (200, 800);
		this.Player3.transform.localPosition = this.player3Pos + new Vector3 (1000, 800);
		// In a friend match the top team stops at MoveToCenterY of home, 80 units lower, while an
		// opponent is still being searched for.
		if(isFriendMatch == false)
		{																   
			iTween.MoveTo (this.Player1, iTween.Hash ("position", this.player1Pos,
													 "time", 0.5f,
													 "islocal", true));	
			iTween.MoveTo (this.Player2, iTween.Hash ("position", this.player2Pos,
													 "time", 0.5f,
													 "islocal", true));	
			iTween.MoveTo (this.Player3, iTween.Hash ("position", this.player3Pos,
													 "time", 0.5f,
													 "islocal", true));	
		}else
		{
			iTween.MoveTo (this.Player1, iTween.Hash ("position", MoveToCenterY(this.player1Pos),
													 "time", 0.5f,
													 "islocal", true));	
			iTween.MoveTo (this.Player2, iTween.Hash ("position", MoveToCenterY(this.player2Pos),
													 "time", 0.5f,
													 "islocal", true));	
			iTween.MoveTo (this.Player3, iTween.Hash ("position", MoveToCenterY(this.player3Pos),
													 "time", 0.5f,
													 "islocal", true));	
		}
		
		// Player2
		this.Player4.transform.localPosition = this.player4Pos + new Vector3 (-800, -800);
		this.Player5.transform.localPosition = this.player5Pos + new Vector3 (200, -800);
		this.Player6.transform.localPosition = this.player6Pos + new Vector3 (1000, -800);
		if(isFriendMatch == false)
		{
			iTween.MoveTo (this.Player4, iTween.Hash ("position", this.player4Pos,
													 "time", 0.5f,
													 "islocal", true));		
			iTween.MoveTo (this.Player5, iTween.Hash ("position", this.player5Pos,
													 "time", 0.5f,
													 "islocal", true));		
			iTween.MoveTo (this.Player6, iTween.Hash ("position", this.player6Pos,
													 "time", 0.5f,
													 "islocal", true));		
	
		}
		
		// Zero scale hides the effects during a friend-match search; SearchEnemyTeamEffect scales
		// them back to one.
		if(isFriendMatch == true)
		{
			ThunderEffect.transform.localScale = Vector3.zero;
			VSEffect.transform.localScale = Vector3.zero;
		}else
		{
			ThunderEffect.transform.localScale = Vector3.one;
			VSEffect.transform.localScale = Vector3.one;
		}
	}
	
	/// <summary>
	/// Slides every element back to the same off-screen offsets Show starts from, then cancels any
	/// search and resets the match state.
	/// </summary>
	public override void Hide ()
	{
		if (this.initialized == false) {
			this.Init ();
		}
		
		iTween.Stop (this.BackButton);
		iTween.Stop (this.Display);
		iTween.Stop (this.Player1);
		iTween.Stop (this.Player2);
		iTween.Stop (this.Player3);
		iTween.Stop (this.Player4);
		iTween.Stop (this.Player5);
		iTween.Stop (this.Player6);
		
		// Snapping to home first means the exit tween always starts from home, even if Show's
		// entry tween was interrupted.
		this.ResetPosition();
		
		// BackButton
		iTween.MoveTo (this.BackButton, iTween.Hash ("position", this.backButtonPos + new Vector3 (-800, 0),
													 "time", 0.5f,
													 "islocal", true));	
		// Display
		iTween.MoveTo (this.Display, iTween.Hash ("position", this.displayPos + new Vector3 (0, 800),
												   "time", 0.5f,
												   "islocal", true));	
		// Player1
		iTween.MoveTo (this.Player1, iTween.Hash ("position", this.player1Pos + new Vector3 (-800, 800),
												 "time", 0.5f,
												 "islocal", true));	
		iTween.MoveTo (this.Player2, iTween.Hash ("position", this.player2Pos + new Vector3 (200, 800),
												 "time", 0.5f,
												 "islocal", true));	
		iTween.MoveTo (this.Player3, iTween.Hash ("position", this.player3Pos + new Vector3 (1000, 800),
												 "time", 0.5f,
												 "islocal", true));			
		// Player2
		iTween.MoveTo (this.Player4, iTween.Hash ("position", this.player4Pos + new Vector3 (-800, -800),
												 "time", 0.5f,
												 "islocal", true));		
		iTween.MoveTo (this.Player5, iTween.Hash ("position", this.player5Pos + new Vector3 (200, -800),
												 "time", 0.5f,
												 "islocal", true));		
		iTween.MoveTo (this.Player6, iTween.Hash ("position", this.player6Pos + new Vector3 (1000, -800),
												 "time", 0.5f,
												 "islocal", true));	

		// Stopping the routine keeps a leftover search from setting isTeamMatched after the panel
		// has closed.
		if (this.searchEnemyTeamRoutine != null) {
			this.StopCoroutine(this.searchEnemyTeamRoutine);
			this.searchEnemyTeamRoutine = null;
		}
		// Cleared so the next Show uses the normal layout unless SetFriendMatch(true) is called
		// again.
		this.isFriendMatch = false;
		this.isTeamMatched = false;
	}
	
	/// <summary>
	/// Lowers only y by 80, e.g. (0, 300, 0) becomes (0, 220, 0).
	/// </summary>
	private Vector3 MoveToCenterY(Vector3 from)
	{
		return new Vector3(from.x, from.y - 80f, from.z);
	}
	
	/// <summary>
	/// Does nothing outside a friend match. The 0.1 s delay is scheduled on the Main instance, but
	/// the coroutine itself runs on this component, so Hide's StopCoroutine can cancel it.
	/// </summary>
	[ContextMenu("SearchEnemyTeam")]
	public void SearchEnemyTeam()
	{
		if(isFriendMatch == true)
		{
			UnityUtils.InvokeAfterSeconds(SingletonBehaviour<Main>.Instance, 0.1f, () => 
			{
				this.searchEnemyTeamRoutine = this.StartCoroutine(SearchEnemyTeamEffect());
			});
		}
	}
	
	/// <summary>
	/// Moves all six players to home over 1 s, grows both effects from zero after a 0.5 s delay,
	/// and marks the team matched after 1.5 s, when the effect tweens end; it returns at once if
	/// already matched.
	/// </summary>
	private IEnumerator SearchEnemyTeamEffect()
	{
		if(isTeamMatched == true)
			yield break;
		
		iTween.MoveTo (this.Player1, iTween.Hash ("position", this.player1Pos,
										 "time", 1f, "islocal", true, "easeType", iTween.EaseType.easeInQuad));	
		iTween.MoveTo (this.Player2, iTween.Hash ("position", this.player2Pos,
												 "time", 1f, "islocal", true, "easeType", iTween.EaseType.easeInQuad));	
		iTween.MoveTo (this.Player3, iTween.Hash ("position", this.player3Pos,
												 "time", 1f, "islocal", true, "easeType", iTween.EaseType.easeInQuad));	
		iTween.MoveTo (this.Player4, iTween.Hash ("position", this.player4Pos,
													 "time", 1f, "islocal", true, "easeType", iTween.EaseType.easeInQuad));		
		iTween.MoveTo (this.Player5, iTween.Hash ("position", this.player5Pos,
													 "time", 1f, "islocal", true, "easeType", iTween.EaseType.easeInQuad));		
		iTween.MoveTo (this.Player6, iTween.Hash ("position", this.player6Pos,
													 "time", 1f, "islocal", true, "easeType", iTween.EaseType.easeInQuad));		
		
		iTween.ScaleTo(this.ThunderEffect, iTween.Hash("scale", Vector3.one, "time", 1f, "delay", 0.5f));
		iTween.ScaleTo(this.VSEffect, iTween.Hash("scale", Vector3.one, "time", 1f, "delay", 0.5f));
		
		yield return new WaitForSeconds(1.5f);
		
		this.isTeamMatched = true;
	}
	
	/// <summary>
	/// Inspector-menu entry: starts the exit sequence after 0.1 s with a callback that does
	/// nothing.
	/// </summary>
	[ContextMenu("StartBattle")]
	public void StartBattle()
	{
		UnityUtils.InvokeAfterSeconds(SingletonBehaviour<Main>.Instance, 0.1f, () => 
		{
			StartCoroutine(StartBattleEffect(()=>{}));
		});
	}
	
	/// <summary>
	/// Starts at once on this component; onComplete runs exactly once, after the exit animation or
	/// on timeout.
	/// </summary>
	public void StartBattle(Action onComplete)
	{
		StartCoroutine(StartBattleEffect(onComplete));
	}
	
	private IEnumerator StartBattleEffect(Action onComplete)
	{
		// Counts frames, not seconds: the wait ends after about 300 frames, which is 5 s only at
		// 60 fps. Non-friend matches skip the wait entirely.
		int timeOut = 0;
		while(isTeamMatched == false && isFriendMatch == true)
		{
			if(timeOut++ > 300) // 5sec
			{
				// On timeout the callback fires without playing any exit animation.
				onComplete();
				yield break;
			}
			yield return null;
		}
		
		// MoveAdd shifts each slot from wherever it currently is: the top team 800 left, the
		// bottom team 800 right, with easeInBack pulling back slightly before leaving.
		iTween.MoveAdd (this.Player1, iTween.Hash ("x", -800,
										 "time", 1f, "islocal", true, "easeType", iTween.EaseType.easeInBack));	
		iTween.MoveAdd (this.Player2, iTween.Hash ("x", -800,
												 "time", 1f, "islocal", true, "easeType", iTween.EaseType.easeInBack));	
		iTween.MoveAdd (this.Player3, iTween.Hash ("x", -800,
												 "time", 1f, "islocal", true, "easeType", iTween.EaseType.easeInBack));	
		iTween.MoveAdd (this.Player4, iTween.Hash ("x", 800,
													 "time", 1f, "islocal", true, "easeType", iTween.EaseType.easeInBack));		
		iTween.MoveAdd (this.Player5, iTween.Hash ("x", 800,
													 "time", 1f, "islocal", true, "easeType", iTween.EaseType.easeInBack));		
		
		iTween.MoveAdd (this.Player6, iTween.Hash ("x", 800,
													 "time", 1f, "islocal", true, "easeType", iTween.EaseType.easeInBack));		
		
		// Only the thunder effect's y scale goes to zero, so it flattens, while the VS effect
		// shrinks entirely.
		iTween.ScaleTo(this.ThunderEffect, iTween.Hash("y", 0, "time", 1f, "easeType", iTween.EaseType.easeInBack));
		iTween.ScaleTo(this.VSEffect, iTween.Hash("scale", Vector3.zero, "time", 1f, "easeType", iTween.EaseType.easeInBack));

		// Matches the 1 s tween time, so onComplete fires once the exit animation has finished.
		yield return new WaitForSeconds(1f);

		onComplete();
	}
	
	
	/// <summary>
	/// Snaps all eight elements to their recorded home positions.
	/// </summary>
	private void ResetPosition()
	{
		BackButton.transform.localPosition = backButtonPos;
		Display.transform.localPosition = displayPos;
		Player1.transform.localPosition = player1Pos;
		Player2.transform.localPosition = player2Pos;
		Player3.transform.localPosition = player3Pos;
		Player4.transform.localPosition = player4Pos;
		Player5.transform.localPosition = player5Pos;
		Player6.transform.localPosition = player6Pos;
	}
}
