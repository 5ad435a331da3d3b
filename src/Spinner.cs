using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// A row of SpinnerItems of which one is selected and centred: ScrollTo slides the row to an item
/// and, when the selection changes, sends Method (with the index) to Receiver.
/// </summary>
public class Spinner : MonoBehaviour
{
	[SerializeField]
	private Transform m_row;
	[SerializeField]
	private float m_itemWidth = 100f;
	[SerializeField]
	private float m_time = 0.3f;
	[SerializeField]
	private GameObject m_receiver;
	[SerializeField]
	private string m_method;

	private int m_selectedIndex = -1;

	public event Action<int> OnChange = i => { };

	public int selectedIndex
	{
		get { return m_selectedIndex; }
	}

	public SpinnerItem[] items
	{
		get { return GetComponentsInChildren<SpinnerItem>(true).OrderBy(x => x.index).ToArray(); }
	}

	public void ScrollTo(int index, bool immediate)
	{
		var row = m_row != null ? m_row : transform;
		var goal = row.localPosition;
		goal.x = -index * m_itemWidth;

		if (immediate || !gameObject.activeInHierarchy)
		{
			row.localPosition = goal;
		}
		else
		{
			iTween.MoveTo(row.gameObject, iTween.Hash("position", goal, "time", m_time, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		}

		if (m_selectedIndex == index) return;
		m_selectedIndex = index;

		OnChange(index);
		if (m_receiver != null && !string.IsNullOrEmpty(m_method))
		{
			m_receiver.SendMessage(m_method, index, SendMessageOptions.DontRequireReceiver);
		}
	}
}
