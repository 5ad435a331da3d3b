using System.Collections.Generic;

namespace President.Views
{
	/// <summary>
	/// A node of a panel animation: its own duration, its children (played in parallel from time
	/// zero) and the state at a given time.
	/// </summary>
	public interface IAnimationComponent
	{
		float GetDuration();
		IEnumerable<IAnimationComponent> GetChildren();
		void Sample(float time);
	}
}
