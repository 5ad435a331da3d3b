/*
 * Slides a battle list down from 800 units above into its resting position on Show, and back up on
 * Hide, each over half a second.
 */
#region

using System.Collections.Generic;
using UnityEngine;

#endregion

public class BattleList : BattleMiniPanel
{
    [SerializeField]
    private GameObject List;

    private Vector3 listPos;

    private bool initialized;

    private void Init()
    {
        // Captured on the first Show or Hide, so the list must be at its resting place at that
        // moment.
        this.listPos = this.List.transform.localPosition;
        this.initialized = true;
    }

    public override void Show()
    {
        if (!this.initialized)
        {
            this.Init();
        }
        iTween.Stop(this.List);
        this.ResetPosition();
        this.List.transform.localPosition = this.listPos + new Vector3(0f, 800f);
        iTween.MoveTo(this.List, iTween.Hash("position", this.listPos, "time", 0.5f, "islocal", true));
    }

    public override void Hide()
    {
        if (!this.initialized)
        {
            this.Init();
        }
        iTween.Stop(this.List);
        this.ResetPosition();
        // Because the list starts from rest, an interrupted show still slides the whole 800 units
        // out.
        iTween.MoveTo(this.List, iTween.Hash("position", this.listPos + new Vector3(0f, 800f), "time", 0.5f, "islocal", true));
    }

    private void ResetPosition()
    {
        this.List.transform.localPosition = this.listPos;
    }
}
