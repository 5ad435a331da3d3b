using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// An animation of a UI object set in the editor: move, scale, rotation and colour channels, each
/// from a start to an end value, played with iTween.
/// </summary>
[Serializable]
public class UIAnimationParameter
{
	[Serializable]
	public class VectorParameter
	{
		public Vector3 From;
		public Vector3 To;
		public float Time;
		public float Delay;
		public iTween.EaseType EaseType = iTween.EaseType.linear;
	}

	[Serializable]
	public class ColorParameter
	{
		public UnityEngine.Color From = UnityEngine.Color.white;
		public UnityEngine.Color To = UnityEngine.Color.white;
		public float Time;
		public float Delay;
		public iTween.EaseType EaseType = iTween.EaseType.linear;
	}

	public bool EnableMove;
	public VectorParameter Move = new VectorParameter();

	public bool EnableScale;
	public VectorParameter Scale = new VectorParameter();

	public bool EnableRotation;
	public VectorParameter Rotation = new VectorParameter();

	public bool EnableColor;
	public ColorParameter Color = new ColorParameter();

	/// <summary>
	/// The time until the last enabled channel ends.
	/// </summary>
	public float duration
	{
		get
		{
			float time = 0f;
			if (EnableMove) time = Mathf.Max(time, Move.Delay + Move.Time);
			if (EnableScale) time = Mathf.Max(time, Scale.Delay + Scale.Time);
			if (EnableRotation) time = Mathf.Max(time, Rotation.Delay + Rotation.Time);
			if (EnableColor) time = Mathf.Max(time, Color.Delay + Color.Time);
			return time;
		}
	}

	/// <summary>
	/// Plays the enabled channels on the target after delay seconds; reverse plays them from their
	/// end to their start, immediate sets the end values at once. onComplete runs when all have ended.
	/// </summary>
	public void Play(GameObject target, float delay = 0f, bool immediate = false, bool reverse = false, Action onComplete = null)
	{
		if (EnableMove)
		{
			var from = reverse ? Move.To : Move.From;
			var to = reverse ? Move.From : Move.To;
			if (immediate)
			{
				target.transform.localPosition = to;
			}
			else
			{
				target.transform.localPosition = from;
				iTween.MoveTo(target, iTween.Hash("position", to, "time", Move.Time, "delay", delay + Move.Delay, "easetype", Move.EaseType, "islocal", true));
			}
		}

		if (EnableScale)
		{
			var from = reverse ? Scale.To : Scale.From;
			var to = reverse ? Scale.From : Scale.To;
			if (immediate)
			{
				target.transform.localScale = to;
			}
			else
			{
				target.transform.localScale = from;
				iTween.ScaleTo(target, iTween.Hash("scale", to, "time", Scale.Time, "delay", delay + Scale.Delay, "easetype", Scale.EaseType));
			}
		}

		if (EnableRotation)
		{
			var from = reverse ? Rotation.To : Rotation.From;
			var to = reverse ? Rotation.From : Rotation.To;
			if (immediate)
			{
				target.transform.localRotation = Quaternion.Euler(to);
			}
			else
			{
				target.transform.localRotation = Quaternion.Euler(from);
				iTween.RotateTo(target, iTween.Hash("rotation", to, "time", Rotation.Time, "delay", delay + Rotation.Delay, "easetype", Rotation.EaseType, "islocal", true));
			}
		}

		if (EnableColor)
		{
			var to = reverse ? Color.From : Color.To;
			iTween.ColorTo(target, iTween.Hash("color", to, "time", immediate ? 0f : Color.Time, "delay", immediate ? 0f : delay + Color.Delay, "easetype", Color.EaseType));
		}

		if (onComplete != null)
		{
			var host = target.GetComponent<MonoBehaviour>();
			if (immediate || host == null)
			{
				onComplete();
			}
			else
			{
				host.InvokeAfterSeconds(delay + duration, onComplete);
			}
		}
	}
}
