using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleScaling : MonoBehaviour {
	
	private ParticleSystem myParticleSystem;
	
	private float defaultSize = 1.0f;
	
	private void Awake() {
		myParticleSystem = particleSystem;
	}
	
	//パーティクルシステムのデフォルトのサイズを設定する
	private void Start() {
		if (myParticleSystem == null) {
			return;
		}
		
		// Captured once in Start so the per-render rescale always multiplies the original size,
		// not an already scaled one.
		defaultSize = myParticleSystem.startSize;
	}
	
	public void OnWillRenderObject()
	{
		if (myParticleSystem == null) {
			return;
		}
		
		Vector3 size = transform.lossyScale;
		
		// Start size is the inspector value times the largest axis of the lossy scale,
		// e.g. 0.5 at scale 3 gives 1.5.
		particleSystem.startSize = defaultSize * Mathf.Max(Mathf.Max(size.x, size.y), size.z);
	}
}
