/*
 * Product selection panel exposing a public OnSelect callback for an ItemModel; its own OnClose
 * only hides it.
 */
using System;
using President.Models;
using President.Views;

/// <summary>
/// 商品選択画面。
/// </summary>
[UnselectGrid]
[IgnoreWhenNotReady]
public class PanelProductSelect : BasicPanel
{
    public Action<ItemModel> OnSelect;

    private void OnClose()
    {
        this.Hide();
    }
}
