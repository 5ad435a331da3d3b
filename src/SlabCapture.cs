using System;
using System.Collections.Generic;
using UnityEngine;
using President;
using President.SpritePacker;

/// <summary>
/// Copies parts of building sprites into the slabs of the sprite atlases: for each request the
/// capture camera draws the quad, showing the slab's part of the sprite, into the atlas at the
/// slab's place. One request a frame; the callback runs once it is drawn.
/// </summary>
public class SlabCapture : SingletonBehaviour<SlabCapture>
{
	private class Request
	{
		public Texture sprite;
		public Slab slab;
		public Action onComplete;
	}

	[SerializeField]
	private Camera m_camera;
	[SerializeField]
	private Renderer m_quad;

	private readonly Queue<Request> m_requests = new Queue<Request>();

	public void RequestCapture(Texture sprite, Slab slab, Action onComplete)
	{
		m_requests.Enqueue(new Request { sprite = sprite, slab = slab, onComplete = onComplete });
	}

	private void LateUpdate()
	{
		if (m_requests.Count == 0) return;

		var request = m_requests.Dequeue();
		Capture(request);
		request.onComplete.SafeInvoke();
	}

	private void Capture(Request request)
	{
		if (m_camera == null || m_quad == null) return;

		var slab = request.slab;
		var atlas = slab.atlas;
		var inAtlas = slab.atlasRectInPixel;
		var uv = slab.rectInSprite;

		var material = m_quad.material;
		material.mainTexture = request.sprite;
		material.mainTextureOffset = new Vector2(uv.x, uv.y);
		material.mainTextureScale = new Vector2(uv.width, uv.height);

		m_camera.targetTexture = atlas;
		m_camera.rect = new Rect(inAtlas.x / atlas.width, inAtlas.y / atlas.height, inAtlas.width / atlas.width, inAtlas.height / atlas.height);
		m_camera.Render();
		m_camera.targetTexture = null;
	}
}
