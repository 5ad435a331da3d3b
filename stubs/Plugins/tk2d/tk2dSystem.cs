// Stand-in for 2D Toolkit's tk2dSystem: loads tk2d assets by name, here through Resources.
using UnityEngine;

public static class tk2dSystem {
	// Null when the game ships no such asset, as Unity gives for a missing resource.
	public static T LoadResourceByName<T>(string name) where T : Object {
		return Resources.Load(name, typeof(T)) as T;
	}
}
