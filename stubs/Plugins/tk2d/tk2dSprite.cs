// Stand-ins for 2D Toolkit's tk2dSprite and tk2dSlicedSprite: sprites that keep their settings and draw nothing.
using UnityEngine;

public class tk2dSprite : tk2dBaseSprite {
}

// A nine-sliced sprite stretched to its dimensions.
public class tk2dSlicedSprite : tk2dBaseSprite {
	[SerializeField] Vector2 _dimensions = new Vector2(50, 50);

	public Vector2 dimensions {
		get { return _dimensions; }
		set { _dimensions = value; }
	}
}
