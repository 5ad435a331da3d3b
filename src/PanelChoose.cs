/*
 * An empty Panel subclass tagged with the UnselectGrid and IgnoreWhenNotReady attributes.
 */
using UnityEngine;
using President.Views;
using President.Models;

[UnselectGrid(), IgnoreWhenNotReady()]
public class PanelChoose : Panel
{    
}
