/*
 * An empty lobby panel that carries only the grid and readiness attributes.
 */
using UnityEngine;



using President.Models;
using President.Grid;
using President.Views;

[UnselectGrid]
[IgnoreWhenNotReady]
public class PanelLobby : Panel 
{
}
