using System;
using UnityEngine;

namespace President.Views
{
	/// <summary>
	/// The channels of a panel animation. Each enabled channel runs from its From to its To value,
	/// for its Time after its Delay (seconds), along its ease.
	/// </summary>
	[Serializable]
	public class PanelAnimationParameters
	{
		public bool EnableMove;
		public Vector3 MoveFrom;
		public Vector3 MoveTo;
		public float MoveTime;
		public float MoveDelay;
		public iTween.EaseType MoveEaseType = iTween.EaseType.linear;

		public bool EnableScale;
		public Vector3 ScaleFrom = Vector3.one;
		public Vector3 ScaleTo = Vector3.one;
		public float ScaleTime;
		public float ScaleDelay;
		public iTween.EaseType ScaleEaseType = iTween.EaseType.linear;

		public bool EnableRotation;
		public float RotationTime;
		public float RotationDelay;
		public iTween.EaseType RotationEaseType = iTween.EaseType.linear;

		public bool EnableColor;
		public Color ColorFrom = Color.white;
		public Color ColorTo = Color.white;
		public float ColorTime;
		public float ColorDelay;
		public iTween.EaseType ColorEaseType = iTween.EaseType.linear;
	}
}
