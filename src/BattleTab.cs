/*
 * A scroll-list tab that expands or collapses when Select toggles it, driving a 0–1 progress value
 * at the rate of m_duration seconds per full change. The progress interpolates the back panel
 * width, the base object position and the size reported to the scroller through GetSize. While
 * opening, the parent ScaleScroller is asked to scroll to this tab each frame, and the detail
 * object shows once progress reaches 0.9.
 */
using UnityEngine;

public class BattleTab : Scroller.ScrollObject {
	
	[SerializeField]
	protected tk2dSlicedSprite m_backpanel;
	
	[SerializeField]
	protected GameObject m_baseObj;
	
	[SerializeField]
	protected GameObject m_detailObj;
	
	[SerializeField]
	protected float m_duration = 0.5f;
	
	[SerializeField]
	protected float m_minSize = 190f;
	
	[SerializeField]
	protected float m_maxSize = 570f;
	
	[SerializeField]
	protected float m_minPanelSize = 375f;
	
	[SerializeField]
	protected float m_maxPanelSize = 1204.48f;
	
	[SerializeField]
	protected Vector3 m_minPanelPos = new Vector3(00f, 00f, 00f);
	
	[SerializeField]
	protected Vector3 m_maxPanelPos = new Vector3(207.3691f, 00f, 00f);	
	
	private bool m_opened = false;
	/// <summary>
	/// Progress from 0 (collapsed) to 1 (expanded).
	/// </summary>
	private float m_value = 0.0f;	
	
	protected void Update()
	{
		// Stops work once progress has reached the end for the current direction; toggling
		// mid-animation reverses from the current value rather than jumping.
		if(m_opened && m_value >= 1.0f || 
				!m_opened && m_value <= 0.0f)
		{
			return;
		}
		
		if(m_opened)
		{
			// With m_duration 0.5 at 60 fps each frame adds about 0.033, so a full open takes
			// about 30 frames.
			m_value += Time.deltaTime / m_duration;
		}
		else
		{
			m_value -= Time.deltaTime / m_duration;
		}
		m_value = Mathf.Clamp01(m_value);		
		
		// size
		float size = Mathf.Lerp(m_minPanelSize, m_maxPanelSize, m_value);
		Vector2 dimensions = m_backpanel.dimensions;
		dimensions.x = size;
		m_backpanel.dimensions = dimensions;
		
		// position
		Vector3 pos = Vector3.Lerp(m_minPanelPos, m_maxPanelPos, m_value);
		m_baseObj.gameObject.transform.localPosition = pos;
		
		// BackPanel Tab과 Member들의 시작 포지션을 일치시켜줌
		// BackPanel의 Pivot이 Center라서, Member들의 Pivot인 Left에 맞게 Adjust를 해줌.
		m_backpanel.transform.SetLocalX(-pos.x); // Position
		
		// get ScalE ScrollView
		if(m_opened)
		{
			ScaleScroller ss = GetComponentInParent<ScaleScroller>();
			if(ss != null)
			{
				ss.Scroll(this);
			}
		}
		
		// detail
		m_detailObj.SetActive(m_value >= 0.9f);
	}
	
	protected void Select()
	{
		m_opened = !m_opened;
	}
	
	public override void ScrollStart(){}
	
	public override void ScrollFinish(){}

	public override void Scrolling(){}
	
	/// <summary>
	/// With the defaults, progress 0.5 reports 380, halfway between 190 and 570.
	/// </summary>
	public override float GetSize(){return Mathf.Lerp(m_minSize, m_maxSize, m_value);}
	
}
