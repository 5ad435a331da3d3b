/*
 * Plays queued banner messages one by one inside a strip that opens, shows a popping icon, slides
 * each message through, and then closes. Enqueue collects messages and Play starts a coroutine for
 * the current batch. The coroutine takes the queue and puts an empty one in its place, so messages
 * added during playback need another Play. A new run waits until the strip from an earlier run is
 * hidden, and until no fade or camera blur is active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using President;
using President.Grid;
using President.Tweening;

public class CatchingCatInfoAnimator : MonoBehaviour
{
	[SerializeField]
	private tk2dSlicedSprite bg;

	[SerializeField]
	private GameObject dispRoot;

	[SerializeField]
	private TextMeshHelper text;

	[SerializeField]
	private GameObject iconRoot;

	private Queue<string> messageQueue = new Queue<string>();

	private void Awake()
	{
		bg.gameObject.SetActive(false);
		dispRoot.SetActive(false);
	}

	private void OnEnabled()
	{
		messageQueue.Clear();
	}

	/// <summary>
	/// Drops messages while the object is inactive in the hierarchy, since a coroutine can't be
	/// started on an inactive object.
	/// </summary>
	public void Enqueue(string message)
	{
		if (!base.gameObject.activeInHierarchy)
		{
			return;
		}
		messageQueue.Enqueue(message);
	}

	/// <summary>
	/// With an empty queue nothing starts, so the strip never opens without text.
	/// </summary>
	public void Play()
	{
		if (messageQueue.Count != 0)
		{
			StartCoroutine(AnimationRoutine());
		}
	}

	private IEnumerator AnimationRoutine()
	{
		// The run plays only the messages queued so far.
		Queue<string> playingQueue = messageQueue;
		messageQueue = new Queue<string>();
		// Waits until no playback is running (bg still visible), no fade and no camera blur in the
		// same frame, so banners never overlap or show through a transition.
		while (bg.gameObject.activeSelf || SingletonBehaviour<Fade>.Instance.isEnabled || SingletonBehaviour<GridCamera>.Instance.blur.isEnabled)
		{
			yield return null;
		}

		// Makes the strip 1.5 times the screen width so it spans the view. It first grows in width
		// at a thin 0.01 height, then grows to full height, each step taking 0.1 s.
		bg.dimensions = new Vector2((float)Screen.width * 1.5f, (float)bg.dimensions.y);
		bg.gameObject.SetActive(true);
		bg.transform.localScale = new Vector3(0f, 0.01f, 1f);
		Transform bgTransform = bg.transform;
		Vector3 bgScale = new Vector3(0f, 0.01f, 1f);
		var tweeningContext = this.Tween01(0.1f, delegate(float v)
		{
			bgScale.x = v;
			bgTransform.localScale = bgScale;
		}, Methods.easeInQuad);
		yield return tweeningContext.instruction;
		bgScale.x = 1f;
		tweeningContext = this.Tween(0.01f, 1f, 0.1f, delegate(float v)
		{
			bgScale.y = v;
			bgTransform.localScale = bgScale;
		}, Methods.easeOutQuad);
		yield return tweeningContext.instruction;
		dispRoot.SetActive(true);
		Transform iconTransform = iconRoot.transform;
		Vector3 iconScale = Vector3.zero;
		iconScale.z = 1f;
		// The icon pop starts here and runs alongside the first message's slide-in.
		TweeningContext<float> iconTween = this.Tween01(0.5f, delegate(float v)
		{
			iconScale.x = (iconScale.y = v);
			iconTransform.localScale = iconScale;
		}, Methods.easeOutBack);
		while (playingQueue.Count > 0)
		{
			string message = playingQueue.Dequeue();
			text.SetText(message, string.Empty);
			Transform textTransform = text.transform;
			Vector3 textPosition = new Vector3(500f, 0f, 0f);
			textTransform.localPosition = textPosition;
			tweeningContext = this.Tween(600f, -150f, 0.5f, delegate(float v)
			{
				textPosition.x = v;
				textTransform.localPosition = textPosition;
			}, Methods.easeOutQuad);
			yield return tweeningContext.instruction;
			// Only the first message really waits on the icon pop; for later messages the tween
			// has already finished.
			yield return iconTween.instruction;
			yield return new WaitForSeconds(1.2f);
			tweeningContext = this.Tween(-150f, -900f, 0.5f, delegate(float v)
			{
				textPosition.x = v;
				textTransform.localPosition = textPosition;
			}, Methods.easeInQuad);
			// Between messages, the slide-out finishes before the next text appears. After the
			// last one, it runs alongside the icon shrink and is awaited at the end.
			if (playingQueue.Count > 0)
			{
				yield return tweeningContext.instruction;
			}
		}
		iconTween = this.Tween(1f, 0f, 0.5f, delegate(float v)
		{
			iconScale.x = (iconScale.y = v);
			iconTransform.localScale = iconScale;
		}, Methods.easeInBack);
		yield return iconTween.instruction;
		yield return tweeningContext.instruction;
		text.SetText(string.Empty, string.Empty);
		// After the text is cleared, the strip shrinks to 0.1 width and is then hidden; that
		// hidden strip is the condition a waiting run checks.
		tweeningContext = this.Tween(1f, 0.1f, 0.1f, delegate(float v)
		{
			bgScale.x = v;
			bgTransform.localScale = bgScale;
		}, Methods.easeOutQuad);
		yield return tweeningContext.instruction;
		bg.gameObject.SetActive(false);
	}
}
