using UnityEngine;

/// <summary>
/// A Scroller of objects that grow and shrink (opening rows): Scroll keeps a growing object in view.
/// </summary>
public class ScaleScroller : Scroller
{
	/// <summary>
	/// Lines the objects up again and scrolls just enough to show the whole of the object.
	/// </summary>
	public void Scroll(ScrollObject target)
	{
		Reposition();

		var index = FindIndex(x => x.obj == target.gameObject);
		if (index < 0) return;

		float start = 0f;
		var i = 0;
		foreach (var obj in GetObjects())
		{
			if (i++ == index) break;
			var scrollObject = obj.GetComponent<ScrollObject>();
			start += scrollObject != null ? scrollObject.GetSize() : 0f;
		}

		var box = GetComponent<BoxCollider>();
		var view = box != null ? box.size.y : 0f;
		var p = ScrollPosition;
		var end = start + target.GetSize();
		if (p.y > start) p.y = start;
		else if (p.y + view < end) p.y = end - view;
		p.y = ScrollPositionClamp(p.y, 0f);
		ScrollPosition = p;
	}
}
