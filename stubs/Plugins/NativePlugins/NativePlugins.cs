// Stand-in for the game's native plug-in library (fast zlib and MessagePack). No native library is built here,
// so Init leaves it uninitialized and callers take their managed paths.
public static class NativePlugins {
	public static bool initialized { get; private set; }

	public static void Init() {
	}
}
