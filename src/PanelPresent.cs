/*
 * Present list panel; GoShopRewardTab and Close both only hide it.
 */
using UnityEngine;
using President.Views;

/// <summary>
/// プレゼント一覧画面。
/// </summary>
[UnselectGrid]
[IgnoreWhenNotReady]
public class PanelPresent : Panel
{
    public void GoShopRewardTab()
    {
        this.Close();
    }

    private void Close()
    {
        this.Hide();
    }
}
