/*
 * On a rising boolean, plays every Tweener component on this GameObject; a falling value does
 * nothing.
 */
namespace President.Binders {
	using UnityEngine;
	using President.Tweening;

	public class TweenerBinder : BooleanEventBinder
	{
		[SerializeField]
		private int m_group;
		
		public override void OnDown()
		{
		}

		public override void OnUp()
		{
			var tweeners = GetComponents<Tweener>();
			foreach(var tween in tweeners) {
				tween.Play();
			}
		}
	}
}
