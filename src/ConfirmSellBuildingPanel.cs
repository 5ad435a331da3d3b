/*
 * Sell confirmation that shows a building's coin sell price and runs caller-supplied yes or no
 * callbacks; either callback runs before the panel hides, and a missing one is skipped.
 */
using UnityEngine;
using President.Models;

public class ConfirmSellBuildingPanel : Panel {
    public tk2dTextMesh Cost;
    private System.Action m_yesAction;
    private System.Action m_noAction;

    public void SetModel(BuildingModel model)
    {
        this.Cost.SetText(model.sellPrice.coin.ToString(), string.Empty);
    }

    /// <summary>
    /// Set these before the buttons are used; later calls replace earlier callbacks.
    /// </summary>
    public void SetAction(System.Action yesAction, System.Action noAction)
    {
        this.m_yesAction = yesAction;
        this.m_noAction = noAction;
    }

    public void SetStorage(bool storaged)
    {
    }

    private void Close()
    {
        if (this.m_noAction != null)
        {
            this.m_noAction();
        }
        this.Hide();
    }

    private void Apply()
    {
        if (this.m_yesAction != null)
        {
            this.m_yesAction();
        }
        this.Hide();
    }
}
