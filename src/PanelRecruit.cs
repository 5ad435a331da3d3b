using System;
using UnityEngine;
using KeyType = UIRecruitChapterSelectDialog.KeyType;

/// <summary>
/// オファー画面。
/// </summary>
[Obsolete("obsolete", true)]
public class PanelRecruit : Panel
{
}
