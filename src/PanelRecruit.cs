using System;
using UnityEngine;

/// <summary>
/// オファー画面。
/// </summary>
[Obsolete("obsolete", true)]
public class PanelRecruit : Panel
{
}
