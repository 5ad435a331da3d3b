/*
 * Manages up to six balloon children found by name in Awake. Each balloon rides with its parent
 * until a Release call detaches it. Update then flies a detached balloon upward, eases its
 * rotation upright and destroys it after LIFE_TIME seconds. OnDestroy removes any balloons that
 * remain.
 */
using System;
using UnityEngine;

public class VisitorBalloon : MonoBehaviour
{
	#region Constants
	/// <summary>
	/// Awake searches for children balloon_0 through balloon_5, and a missing child leaves a null
	/// slot.
	/// </summary>
	public const int BALLOON_NUM = 6;
	#endregion

	/// <summary>
	/// 消えるまでの時間
	/// </summary>
	private const float LIFE_TIME = 15.0f;
	
	#region Members
	private Balloon[] balloons = new Balloon[BALLOON_NUM];

	private static readonly float SPEED = 6.0f;
	#endregion
	
	#region Methods
	public void ReleaseAll ()
	{
		// Null slots from missing children are skipped, as in Update.
		foreach (var i in this.balloons) {
			this.Release (i);
		}
	}
	/// <summary>
	/// Releases only the first still-connected balloon in array order.
	/// </summary>
	public void Release ()
	{
		foreach (var i in this.balloons) {
			if (this.Release (i)) {
				break;
			}
		}
	}

	private bool Release (Balloon balloon)
	{
		if (balloon != null && balloon.connected) {
			balloon.connected = false;
			// The world position is captured before unparenting so that Update can drive it
			// independently.
			balloon.pos = balloon.obj.transform.position;
			balloon.obj.transform.parent = null;
			// The drift is random in x from -2 to 2 and in y from 2 to 3. Multiplied by SPEED,
			// that gives a sideways speed of up to 12 and a rise of 12 to 18 units per second.
			balloon.dir = new Vector3 (UnityEngine.Random.Range (-2.0f, 2.0f), UnityEngine.Random.Range (2.0f, 3.0f), 0.0f);
			return true;
		}
		return false;
	}
	#endregion

	#region Callbacks
	void Awake ()
	{
		var format = "balloon_{0}";
		for (int i = 0; i < BALLOON_NUM; ++i) {
			var t = this.transform.FindChild (string.Format (format, i));
			if (t == null) {
				continue;
			}
			this.balloons [i] = new Balloon ();
			this.balloons [i].obj = t.gameObject;
		}
	}

	void Update ()
	{
		foreach (var b in this.balloons) {
			if (b == null
			    || b.obj == null
			    || b.connected) {
				continue;
			}

			var deltaTime = Time.deltaTime * SPEED;
			b.pos += b.dir * deltaTime;

			var t = b.obj.transform;
			t.position = b.pos;
			// The 0.35 × deltaTime blend makes the rotation settle slowly rather than snap
			// upright.
			t.rotation = Quaternion.Slerp (t.rotation, Quaternion.identity, 0.35f * Time.deltaTime);

			b.timeFromReleased += Time.deltaTime;
			if (LIFE_TIME < b.timeFromReleased) {
				GameObject.Destroy (b.obj);
				// Nulling obj keeps the balloon skipped from then on.
				b.obj = null;
			}
		}
	}

	void OnDestroy ()
	{
		// Detached balloons are no longer children, so they are destroyed here explicitly.
		for (int i = 0; i < BALLOON_NUM; ++i) {
			if (this.balloons [i] != null
				&& this.balloons [i].obj != null) {
				GameObject.Destroy (this.balloons [i].obj);
				this.balloons [i].obj = null;
			}
		}
	}
	#endregion
	
	public class Balloon
	{
		public GameObject obj;
		public float timeFromReleased;
		public Vector3 pos;
		public Vector3 dir;
		public bool connected = true;
	}
}
