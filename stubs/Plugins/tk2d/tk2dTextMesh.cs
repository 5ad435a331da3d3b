// Stand-in for 2D Toolkit's tk2dTextMesh: a text label that keeps its text, color, anchor and scale and draws nothing.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {
	[SerializeField] string _text = "";
	[SerializeField] Color _color = Color.white;
	[SerializeField] TextAnchor _anchor = TextAnchor.LowerLeft;
	[SerializeField] Vector3 _scale = Vector3.one;
	[SerializeField] int _wordWrapWidth;

	public string text {
		get { return _text; }
		set { _text = value; }
	}

	public Color color {
		get { return _color; }
		set { _color = value; }
	}

	public TextAnchor anchor {
		get { return _anchor; }
		set { _anchor = value; }
	}

	public Vector3 scale {
		get { return _scale; }
		set { _scale = value; }
	}

	// Width in characters before a line wraps; 0 means no wrapping.
	public int wordWrapWidth {
		get { return _wordWrapWidth; }
		set { _wordWrapWidth = value; }
	}
}
