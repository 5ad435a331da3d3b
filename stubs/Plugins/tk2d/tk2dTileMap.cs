// Stand-in for 2D Toolkit's tk2dTileMap: a tile map whose meshes live under renderData; draws nothing.
// A built tile map always has its render data object (tk2d's editor makes it), so one is made on first use.
using UnityEngine;

public class tk2dTileMap : MonoBehaviour {
	[SerializeField] GameObject m_renderData;

	public GameObject renderData {
		get {
			if (m_renderData == null) {
				m_renderData = new GameObject(name + " render data");
				m_renderData.transform.parent = transform;
			}
			return m_renderData;
		}
		set { m_renderData = value; }
	}
}
