/*
 * An empty Panel subclass tagged with the IgnoreWhenNotReady and UnselectGrid attributes.
 */
using UnityEngine;
using President.Views;

[IgnoreWhenNotReady(), UnselectGrid()] 
public class PanelChooseSex : Panel
{
    
}
