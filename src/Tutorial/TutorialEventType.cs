/*
 * Single-member enum, so LEVEL_UP at 0 is also its default value.
 */
namespace President.Tutorial {
	public enum TutorialEventType {
		LEVEL_UP,
	}
}
