/*
 * Slides three parts of the battle input panel in and out, each offset by 800 local units and
 * tweened over half a second. The back button comes from the left, the display from above and the
 * buttons from below. Resting positions are captured on the first Show or Hide and are the tween
 * targets from then on.
 */
#region

using UnityEngine;

#endregion

public class BattleInput : BattleMiniPanel
{
    [SerializeField]
    private GameObject BackButton;

    [SerializeField]
    private GameObject Display;

    [SerializeField]
    private GameObject Buttons;

    private Vector3 backButtonPos;

    private Vector3 displayPos;

    private Vector3 buttonsPos;

    private bool initialized;

    private void Init()
    {
        this.backButtonPos = this.BackButton.transform.localPosition;
        this.displayPos = this.Display.transform.localPosition;
        this.buttonsPos = this.Buttons.transform.localPosition;
        // Must run before any tween moves the parts; otherwise an off-screen position would be
        // recorded as the resting one.
        this.initialized = true;
    }

    public override void Show()
    {
        if (!this.initialized)
        {
            this.Init();
        }
        // Stopping running tweens first keeps an interrupted show or hide from fighting the new
        // one.
        iTween.Stop(this.BackButton);
        iTween.Stop(this.Display);
        iTween.Stop(this.Buttons);
        // Show snaps each part off-screen, then tweens it back to its resting position.
        this.BackButton.transform.localPosition = this.backButtonPos + new Vector3(-800f, 0f);
        iTween.MoveTo(this.BackButton, iTween.Hash("position", this.backButtonPos, "time", 0.5f, "islocal", true));
        this.Display.transform.localPosition = this.displayPos + new Vector3(0f, 800f);
        iTween.MoveTo(this.Display, iTween.Hash("position", this.displayPos, "time", 0.5f, "islocal", true));
        this.Buttons.transform.localPosition = this.buttonsPos + new Vector3(0f, -800f);
        iTween.MoveTo(this.Buttons, iTween.Hash("position", this.buttonsPos, "time", 0.5f, "islocal", true));
    }

    public override void Hide()
    {
        if (!this.initialized)
        {
            this.Init();
        }
        iTween.Stop(this.BackButton);
        iTween.Stop(this.Display);
        iTween.Stop(this.Buttons);
        // Hide snaps each part to rest first, so an interrupted Show still exits along the full
        // path.
        this.ResetPosition();
        iTween.MoveTo(this.BackButton, iTween.Hash("position", this.backButtonPos + new Vector3(-800f, 0f), "time", 0.5f, "islocal", true));
        iTween.MoveTo(this.Display, iTween.Hash("position", this.displayPos + new Vector3(0f, 800f), "time", 0.5f, "islocal", true));
        iTween.MoveTo(this.Buttons, iTween.Hash("position", this.buttonsPos + new Vector3(0f, -800f), "time", 0.5f, "islocal", true));
    }

    private void ResetPosition()
    {
        this.BackButton.transform.localPosition = this.backButtonPos;
        this.Display.transform.localPosition = this.displayPos;
        this.Buttons.transform.localPosition = this.buttonsPos;
    }
}
