/*
 * Store selection panel with no code of its own beyond its attributes and BasicPanel.
 */
using UnityEngine;
using President.ViewModels;
using President.Views;

[IgnoreWhenNotReady]
[DontLockGameUI]
[DontLockGridInput]
[DontUseBlur]
public class PanelRectStoreSelect : BasicPanel
{
}
