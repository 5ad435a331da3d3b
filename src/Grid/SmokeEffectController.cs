using UnityEngine;

namespace President.Grid
{
	/// <summary>
	/// The puffs of smoke when a building is put down: a small one when it lands and a larger one
	/// when its construction starts, buildWaitTime later.
	/// </summary>
	public class SmokeEffectController : global::Singleton<SmokeEffectController>
	{
		[SerializeField] private GameObject m_dropSmoke;
		[SerializeField] private GameObject m_buildSmoke;
		[SerializeField] private float m_buildWaitTime = 0.5f;
		[SerializeField] private float m_lifeTime = 2f;

		/// <summary>Seconds between the landing and the start of construction.</summary>
		public float buildWaitTime { get { return m_buildWaitTime; } }

		/// <summary>Puffs smoke around a building's footprint of shape cells.</summary>
		public void Show(Transform target, Vector2 shape, bool build)
		{
			if (target == null) return;
			var prefab = build
				? (m_buildSmoke ?? Resources.Load("Effects/BuildSmoke", typeof(GameObject)) as GameObject)
				: (m_dropSmoke ?? Resources.Load("Effects/DropSmoke", typeof(GameObject)) as GameObject);
			if (prefab == null) return;

			var smoke = (GameObject)Instantiate(prefab);
			smoke.transform.parent = target;
			smoke.transform.localPosition = new Vector3(0f, 0f, -10f);
			smoke.transform.localScale = Vector3.one * Mathf.Max(shape.x, shape.y);
			Destroy(smoke, m_lifeTime);
		}
	}
}
