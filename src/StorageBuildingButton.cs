/*
 * Shows one storage entry with a building's icon, name, level and count, and reports selection
 * either as a quick tap or as an upward drag. On press it saves GameUI's hold range and replaces
 * it with a very large value. It restores that range on release, or once horizontal movement
 * exceeds the saved range. Dragging lifts the button, and past 60 units it releases as a drag
 * selection.
 */
using UnityEngine;
using System;
using President;
using President.Models.Defs;

public class StorageBuildingButton : ButtonBase {
	
	[SerializeField]
	private tk2dSprite BuildingImage;
	
	[SerializeField]
	private TextMesh BuildingName;
	
	[SerializeField]
	private TextMesh BuildingCount;
	
	[SerializeField]
	private tk2dTextMesh BuildingCount2;
	
	[SerializeField]
	private tk2dTextMesh BuildingLevel;
	
	
	public Color Color {
		get { return this.BuildingImage.color; }
		set { this.BuildingImage.color = value; }
	}
	
	public Action<StorageBuildingButton, bool> SelectBuilding {get;set;}
	
	private int m_gameUISqr;

	private float m_moveSqr;
	
	public BuildingParameterDef Building {
		set {
			m_building = value;
			if (this.BuildingImage) {
				this.BuildingImage.SetSprite(m_building.building.icon);
			}
			if (this.BuildingName) {
				this.BuildingName.SetText(m_building.building.name);
			}
			if (this.BuildingLevel) {
				this.BuildingLevel.SetText("Lv." + m_building.level);
			}
		}
		get {
			return m_building;
		}
	}
	
	/// <summary>
	/// A tap counts only if it is released within 10 frames of the press and moved less than the
	/// saved squared hold range.
	/// </summary>
	private int m_holdFrame = 10;
	
	private int m_pressedFrame;
	
	private BuildingParameterDef m_building;
	
	private int m_count;
	
	public int Count {
		set {
			m_count = value;
			if (BuildingCount) {
				BuildingCount.SetText("x" + value);
			}
			if (BuildingCount2) {
				BuildingCount2.SetText(value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}
		get {
			return m_count;
		}
	}
	
	public void Drop()
	{
		iTween.MoveFrom(this.gameObject, iTween.Hash("y", 20, "time", 0.2f, "easetype", iTween.EaseType.easeOutCubic, "islocal", true));
	}
	
	public void CountUp()
	{
		iTween.PunchScale(this.gameObject, Vector3.one * 0.4f, 0.7f);
	}
	
	public override void OnPressed(Vector2 pos)
	{
		base.OnPressed(pos);
		
		m_gameUISqr = GameUI.Instance.HoldRangeSqr;
		m_moveSqr = 0;
		GameUI.Instance.HoldRangeSqr = 1000000000;
		
		m_pressedFrame = Time.frameCount;
		
	}
	
	public override void OnClick(GameObject sender)
	{
		base.OnClick(sender);
		
		if (m_moveSqr < m_gameUISqr && (Time.frameCount - m_pressedFrame) < m_holdFrame) {
			SelectBuilding(this, false);
		}
	}
	
	public override void OnMove(Vector2 beginPosition, Vector2 position)
	{
		base.OnMove(beginPosition, position);
		
		m_moveSqr = (position - beginPosition).sqrMagnitude;
		
		// Squared horizontal distance, compared with the saved squared range. For example, a range
		// of 400 allows 20 units sideways before the press is released.
		float dx = Mathf.Pow((position.x - beginPosition.x), 2f);
	
		if (dx > m_gameUISqr) {
			this.OnRelease(position);
			GameUI.Instance.HoldRangeSqr = m_gameUISqr;
			return;
		}
		
		var p = this.transform.localPosition;
		// Clamped at 0, so the button moves only upward from its resting position.
		p.y = Mathf.Max(0, position.y - beginPosition.y);
		this.transform.localPosition = p;
		
		if (p.y > 60) {
			this.OnRelease(position);
		}
	}
	
	public override void OnRelease(Vector2 pos)
	{
		base.OnRelease(pos);
		
		GameUI.Instance.HoldRangeSqr = m_gameUISqr;
		
		var p = this.transform.localPosition;
		// Only a lifted button reacts. Above 60 it selects as a drag, and any lift animates back
		// to y=0 over half a second.
		if (p.y > 0) {
			if (this.transform.localPosition.y > 60) {
				SelectBuilding(this, true);
			}
			
			iTween.MoveTo(this.gameObject, iTween.Hash("y", 0, "time", 0.5f, "islocal", true));
		}
	}
	
}
