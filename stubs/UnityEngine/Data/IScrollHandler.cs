// Stand-in for Unity's IScrollHandler: an empty marker here, since the game's implementer has no OnScroll.
namespace UnityEngine.EventSystems {
	public interface IScrollHandler {
	}
}
