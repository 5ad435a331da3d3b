using System;
using System.Collections;
using UnityEngine;

namespace President.Grid
{
	/// <summary>Plays one-shot effects on the grid and tells when they are over.</summary>
	public class EffectController : SingletonBehaviour<EffectController>
	{
		[SerializeField] private float m_defaultDuration = 2f;

		/// <summary>Shows an effect at a world position on the given layer; onFinish runs when it has played.</summary>
		public void Show(Effects effect, Vector3 position, int layer, Action onFinish)
		{
			if (effect == Effects.None)
			{
				onFinish.SafeInvoke();
				return;
			}
			var prefab = Resources.Load("Effects/" + effect, typeof(GameObject)) as GameObject;
			if (prefab == null)
			{
				onFinish.SafeInvoke();
				return;
			}
			var go = (GameObject)Instantiate(prefab);
			go.transform.position = position;
			go.SetLayerRecursively(layer);
			StartCoroutine(Finish(go, onFinish));
		}

		private IEnumerator Finish(GameObject go, Action onFinish)
		{
			yield return new WaitForSeconds(m_defaultDuration);
			if (go) Destroy(go);
			onFinish.SafeInvoke();
		}
	}
}
