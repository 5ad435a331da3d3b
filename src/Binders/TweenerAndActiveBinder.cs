/*
 * Shows or hides its GameObject from a boolean: Start applies the value at each target path, and
 * OnUp activates the object before its tweeners are played, so they run on an active object.
 */
namespace President.Binders {
	using UnityEngine;

	public class TweenerAndActiveBinder : TweenerBinder
	{
		private void Start()
		{
			foreach (var path in GetTargets()) {
				var val = (bool)GetValue(path);
				if (val) {
					OnUp();
				}else {
					OnDown();
				}
			}
		}

		public override void OnDown()
		{
			gameObject.SetActive(false);
		}

		public override void OnUp()
		{
			gameObject.SetActive(true);
			base.OnUp();
		}
	}
}
