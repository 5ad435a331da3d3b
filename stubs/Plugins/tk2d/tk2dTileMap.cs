// Stand-in for 2D Toolkit's tk2dTileMap: a tile map whose meshes live under renderData; draws nothing.
using UnityEngine;

public class tk2dTileMap : MonoBehaviour {
	public GameObject renderData;
}
