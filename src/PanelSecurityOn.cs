/*
 * Declares an empty panel type; its behavior comes from BasicPanel and attributes.
 */
using UnityEngine;

[President.Views.IgnoreWhenNotReady]
[President.Views.UnselectGrid]
public class PanelSecurityOn : BasicPanel
{
}
