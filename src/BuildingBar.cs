/*
 * Shows a building task's progress bar, turning the remaining time into a countdown label and
 * swapping to a complete icon when done. The type and compType setters each activate the one icon
 * whose array index equals the enum value, and SetItemSprite reuses that index to restyle the
 * active progress icon. Complete and Reset flip between the bar and the complete icon, and
 * LateUpdate stops rewriting labels while complete.
 */
using UnityEngine;
using System;
using President;

public class BuildingBar : MonoBehaviour
{
	public ProgressBar Progress;
	public Button CompleteButton;
	public tk2dSprite IconSprite;
	public GameObject ProgressBar;
	public GameObject CompleteIcon;
	public tk2dTextMesh[] Labels;
	public bool IsComplete;
    public tk2dSprite[] CompleteIconSprites;

    public GameObject[] ProgressIcon;
    public ProgresType type
    {
        set
        {
            // Returns early when the value is unchanged, so the icon objects are not toggled on
            // every assignment.
            if (m_type == value)
            {
                return;
            }
            m_type = value;
            for (int i = 0; i < ProgressIcon.Length; i++)
            {
                GameObject item = this.ProgressIcon[i];
                if (item != null)
                {
                    item.SetActive(i == (int)value);
                }
            }
        }
        get
        {
            return this.m_type;
        }
    }
    public CompleteType compType
    {
        set
        {
            if (m_compType == value)
            {
                return;
            }
            m_compType = value;
            for (int i = 0; i < CompleteIconSprites.Length; i++)
            {
                tk2dSprite item = this.CompleteIconSprites[i];
                if (item != null)
                {
                    item.gameObject.SetActive(i == (int)value);
                }
            }
        }
        get
        {
            return this.m_compType;
        }
    }

	public void Awake()
    {
		   CompleteIcon.SetActive(false);
	}

	public virtual void Complete()
	{
		this.IsComplete = true;
		this.CompleteIcon.SetActive(true);
		this.ProgressBar.gameObject.SetActive(false);
	}

	public virtual void Reset()
	{
		this.IsComplete = false;
		this.CompleteIcon.SetActive(false);
		this.ProgressBar.gameObject.SetActive(true);
	}

	protected void LateUpdate()
	{
		if (this.IsComplete)
		{
			return;
		}
		// Rounds the remaining time up to whole seconds; labels are rewritten only when that
		// second count changes, and m_lastSeconds starts at -1 so the first frame always writes.
		// Example: Total 4000 and Current 273.8 give 3727 seconds, which is 1 h 2 min 7 s, shown
		// as "1:02:07"; 65 seconds shows "01:05" and 9 seconds shows "09".
		double num = Math.Ceiling(this.Progress.Total - this.Progress.Current);
		if (this.m_lastSeconds == (int)num)
		{
            return;
		}
		this.m_lastSeconds = (int)num;
		TimeSpan t = TimeSpan.FromSeconds(num);
		string text = string.Empty;
		if (Math.Floor(t.TotalHours) > 0.0)
		{
            text = Math.Floor(t.TotalHours).ToString(System.Globalization.CultureInfo.InvariantCulture) + ":";
		}
		// Minutes are also printed whenever hours are shown, so 3605 seconds becomes "1:00:05".
		if (t.Minutes > 0 || Math.Floor(t.TotalHours) > 0.0)
		{
			text = text + t.Minutes.ToString("D2") + ":";
		}
		text += t.Seconds.ToString("D2");
		foreach (tk2dTextMesh label in this.Labels)
		{
			TextMeshHelperExtensions.SetText(label, text, string.Empty);
		}
	}

	public void SetItemSprite(SpriteRepresentation sp)
	{
		// The current type is the index into ProgressIcon, so the sprite changes on the icon that
		// the type setter made active.
		GameObject gameObject = this.ProgressIcon[(int)type];
		if (gameObject != null)
		{
			tk2dSprite componentInChildren = gameObject.GetComponentInChildren<tk2dSprite>();
			if (componentInChildren != null)
			{
				componentInChildren.SetSprite(sp, false, 0f, false);
			}
		}
	}

    public enum CompleteType
	{
		NORMAL,
		FISHING
	}

	/// <summary>
	/// Member order matters: each value's integer is used as the index into ProgressIcon.
	/// </summary>
	public enum ProgresType
	{
		BUILD,
		RECOVER,			//	回復
        SEND_BUYOUT,//Buyout request
        RECV_BUYOUT,//Buyout accept
        TIME,
        NONE,
        PANIC_HP,			//	パニック回復
        FIND_CAT,           //  ネコ発見
        AUTO_COLLECT,       //  自動納品
        MINING,             //  鉱山
        FISHING,            //  釣り
        SELECTIVE_PRODUCT_ITEM,    //  選択指定素材
	}


    private CompleteType m_compType;
    private int m_lastSeconds = -1;
	private ProgresType m_type = ProgresType.NONE;
}
