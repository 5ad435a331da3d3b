/*
 * Holds references to the battle screen's child panels, including one room panel per team size;
 * the class itself shows or hides none of them.
 */
using UnityEngine;
using President.Views;

/// <summary>
/// 対戦画面。一覧・選択・番号入力・確認・待合室の子パネルを持ち、MatchingState がその一つを表示する
/// </summary>
[UnselectGrid]
[IgnoreWhenNotReady]
public class PanelBattle : BasicPanel
{
	public GameObject listPanel;
	public GameObject selectPanel;
	public GameObject inputPanel;
	public GameObject previewPanel;
	public GameObject roomPanel;
	public GameObject roomPanelFor1on1;
	public GameObject roomPanelFor2on2;
	public GameObject roomPanelFor3on3;
}
