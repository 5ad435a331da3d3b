/*
 * An empty panel marked obsolete with error set, so any use of it fails to compile.
 */
using System;
using President.Views;

[Obsolete("obsolete", true)]
public class PanelLandInfo : Panel
{
}
