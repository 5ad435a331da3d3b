/*
 * Shows a texture on a mesh and, when FinishAnimation is called, runs the callback given to Setup
 * before destroying the object.
 */
using UnityEngine;
using System;
using President.Tweening;

public class AnimalCapture : MonoBehaviour {

	[SerializeField] MeshRenderer m_renderer;

	public void Setup(Vector3 endPosition, Action onComplete, Texture2D tex) {
		this.onComplete = onComplete;
		m_renderer.material.mainTexture = tex;
	}

	float timer;
	float time;
	Action onComplete;
	
	Vector2 velocity;
	Vector2 gravity;
	Vector2 endPosition;
	
    public void FinishAnimation()
    {
		if (onComplete != null) {
			onComplete();
		}
        // The object is removed 0.1 seconds after the callback has run.
        Destroy(gameObject, 0.1f);
    }
}
