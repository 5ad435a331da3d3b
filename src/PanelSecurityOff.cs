/*
 * Declares an empty panel type; its behavior comes from BasicPanel and attributes.
 */
using UnityEngine;

[President.Views.UnselectGrid]
[President.Views.IgnoreWhenNotReady]
public class PanelSecurityOff : BasicPanel
{
}
