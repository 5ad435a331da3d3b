/*
 * Slides the battle selection panel's back button, tournament entry and private entry in on Show
 * and out on Hide, each by 800 units over 0.5 s, relative to home positions captured once from the
 * scene. The back button and tournament move to and from the left, the private entry to and from
 * the right.
 */
using UnityEngine;

using President;
using President.App;
using President.Models;
using President.Models.Defs;
using President.Binders;
using President.Views;

public class BattleSelect : BattleMiniPanel
{
	[SerializeField]
	private GameObject BackButton;
	[SerializeField]
	private GameObject Tournament;
	[SerializeField]
	private GameObject Private;
	
	private Vector3 backButtonPos;
	private Vector3 tournamentPos;
	private Vector3 privatePos;
	
	private bool initialized = false;
		
	/// <summary>
	/// Runs on the first Show or Hide, before any tween, so the recorded positions are the layout
	/// positions.
	/// </summary>
	private void Init ()
	{
		this.backButtonPos = this.BackButton.transform.localPosition;
		this.tournamentPos = this.Tournament.transform.localPosition;
		this.privatePos = this.Private.transform.localPosition;
		this.initialized = true;
	}
	
	public override void Show ()
	{
		if (this.initialized == false) {
			this.Init ();
		}
		
		// Stops earlier tweens so a new slide does not compete with one still in flight.
		iTween.Stop (this.BackButton);
		iTween.Stop (this.Tournament);
		iTween.Stop (this.Private);
		
		// Show sets each start position explicitly, so it needs no ResetPosition first.
		BackButton.transform.localPosition = backButtonPos + new Vector3(-800, 0);
		iTween.MoveTo (this.BackButton, iTween.Hash ("position", this.backButtonPos,
													 "time", 0.5f,
													 "islocal", true));	
		Tournament.transform.localPosition = tournamentPos + new Vector3(-800, 0);
		iTween.MoveTo (this.Tournament, iTween.Hash ("position", this.tournamentPos,
													 "time", 0.5f,
													 "islocal", true));	
		
		Private.transform.localPosition = privatePos + new Vector3(800, 0);
		iTween.MoveTo (this.Private, iTween.Hash ("position", this.privatePos,
													 "time", 0.5f,
													 "islocal", true));	
	}

	
	public override void Hide ()
	{
		if (this.initialized == false) {
			this.Init ();
		}
		
		iTween.Stop (this.BackButton);
		iTween.Stop (this.Tournament);
		iTween.Stop (this.Private);
		
		// Snapping to home first makes the exit always begin from home, even when Show's tween was
		// cut short.
		ResetPosition();
		
		iTween.MoveTo (this.BackButton, iTween.Hash ("position", this.backButtonPos + new Vector3(-800, 0),
													 "time", 0.5f,
													 "islocal", true));	
		
		iTween.MoveTo (this.Tournament, iTween.Hash ("position", this.tournamentPos + new Vector3(-800, 0),
													 "time", 0.5f,
													 "islocal", true));	
		
		iTween.MoveTo (this.Private, iTween.Hash ("position", this.privatePos + new Vector3(800, 0),
													 "time", 0.5f,
													 "islocal", true));	
		
	}
		
	
	private void ResetPosition()
	{
		BackButton.transform.localPosition = backButtonPos;
		Tournament.transform.localPosition = tournamentPos;
		Private.transform.localPosition = privatePos;
		
	}
}
