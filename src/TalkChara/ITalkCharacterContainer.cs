/*
 * Declares getters for the left and right edges as float values.
 */
namespace President.TalkChara
{
	public interface ITalkCharacterContainer
	{
		float GetRightEdge();
		float GetLeftEdge();
	}
}
