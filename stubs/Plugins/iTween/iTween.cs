// Stand-in for the iTween tweening plug-in: each call adds an iTween component to the target GameObject that
// moves, scales, rotates, colours, punches or counts a value frame by frame, eased, and reports back by sending
// the callback method names given in the argument table.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType {
		linear,
		easeInQuad, easeOutQuad, easeInOutQuad,
		easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart,
		easeInQuint, easeOutQuint, easeInOutQuint,
		easeInSine, easeOutSine, easeInOutSine,
		easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc,
		easeInBack, easeOutBack, easeInOutBack,
		easeInElastic, easeOutElastic, easeInOutElastic,
		easeInBounce, easeOutBounce, easeInOutBounce
	}

	public enum LoopType { none, loop, pingPong }

	// What a tween drives; the type string ("move", "scale", ...) is what Stop(target, type) matches.
	enum Kind { Move, MoveAdd, Scale, Rotate, Color, Punch, Value }

	// Number of swings a punch makes before it settles.
	const float PunchCycles = 3f;

	Hashtable args;
	Kind kind;
	string type;
	string method;
	string tweenName;
	bool isLocal;
	bool isFrom;
	float time;
	float delay;
	float elapsed;
	EaseType easeType;
	LoopType loopType;
	bool running;
	bool stopped;
	bool reverse;

	Vector3 startVector;
	Vector3 endVector;
	Vector3[] path;
	Color startColor;
	Color endColor;
	float startFloat;
	float endFloat;
	bool valueIsColor;
	Renderer colorRenderer;

	// Builds an argument table from alternating keys and values.
	public static Hashtable Hash(params object[] args) {
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) {
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, "move", "to", false); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, "move", "from", true); }
	public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveAdd, "move", "add", false); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, "scale", "to", false); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, "scale", "from", true); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, "rotate", "to", false); }
	public static void RotateFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, "rotate", "from", true); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Color, "color", "to", false); }
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, args, Kind.Punch, "punch", "scale", false); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value, "value", "to", false); }

	public static void ColorTo(GameObject target, Color color, float time) {
		ColorTo(target, Hash("color", color, "time", time));
	}

	public static void PunchScale(GameObject target, Vector3 amount, float time) {
		PunchScale(target, Hash("amount", amount, "time", time));
	}

	// Stops every tween on the target without completing it.
	public static void Stop(GameObject target) {
		foreach (iTween tween in target.GetComponents<iTween>()) {
			tween.Halt();
		}
	}

	// Stops the tweens of one type on the target: "move" matches MoveTo/MoveFrom/MoveAdd, "moveto" only MoveTo.
	public static void Stop(GameObject target, string type) {
		foreach (iTween tween in target.GetComponents<iTween>()) {
			if ((tween.type + tween.method).StartsWith(type, StringComparison.OrdinalIgnoreCase)) {
				tween.Halt();
			}
		}
	}

	// Stops the tweens on the target that were given this "name".
	public static void StopByName(GameObject target, string name) {
		foreach (iTween tween in target.GetComponents<iTween>()) {
			if (tween.tweenName == name) {
				tween.Halt();
			}
		}
	}

	// Adds the tween component and reads the common keys; keys are matched ignoring case ("easeType" works too).
	static void Launch(GameObject target, Hashtable args, Kind kind, string type, string method, bool isFrom) {
		iTween tween = target.AddComponent<iTween>();
		tween.args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		tween.kind = kind;
		tween.type = type;
		tween.method = method;
		tween.isFrom = isFrom;
		tween.tweenName = tween.args["name"] as string;
		tween.time = tween.GetFloat("time", 1f);
		tween.delay = tween.GetFloat("delay", 0f);
		tween.isLocal = tween.args.Contains("islocal") && Convert.ToBoolean(tween.args["islocal"]);
		tween.easeType = tween.GetEnum("easetype", EaseType.easeOutExpo);
		tween.loopType = tween.GetEnum("looptype", LoopType.none);
		// Without a delay the start values are taken now, so a From tween jumps to its start at once.
		if (tween.delay <= 0f) {
			tween.Begin();
		}
	}

	float GetFloat(string key, float defaultValue) {
		return args.Contains(key) ? Convert.ToSingle(args[key]) : defaultValue;
	}

	// Reads an enum given either as the enum value or as its name.
	T GetEnum<T>(string key, T defaultValue) where T : struct {
		object value = args[key];
		if (value == null) {
			return defaultValue;
		}
		return value is T ? (T)value : (T)Enum.Parse(typeof(T), value.ToString(), true);
	}

	// Replaces the axes named by "x", "y" and "z" in a vector.
	Vector3 WithAxes(Vector3 v) {
		if (args.Contains("x")) v.x = GetFloat("x", 0f);
		if (args.Contains("y")) v.y = GetFloat("y", 0f);
		if (args.Contains("z")) v.z = GetFloat("z", 0f);
		return v;
	}

	// Captures the start and end values from the object's current state and starts running.
	void Begin() {
		running = true;
		// A newer tween of the same type replaces an older one still running on this object.
		if (kind != Kind.Value) {
			foreach (iTween other in GetComponents<iTween>()) {
				if (other != this && other.running && !other.stopped && other.type == type) {
					other.Halt();
				}
			}
		}

		float distance = 0f;
		switch (kind) {
		case Kind.Move:
			startVector = isLocal ? transform.localPosition : transform.position;
			if (args["path"] is Vector3[]) {
				BeginPath((Vector3[])args["path"]);
				endVector = path[path.Length - 1];
				for (int i = 1; i < path.Length; i++) {
					distance += Vector3.Distance(path[i - 1], path[i]);
				}
				break;
			}
			endVector = WithAxes(args["position"] is Vector3 ? (Vector3)args["position"] : startVector);
			distance = Vector3.Distance(startVector, endVector);
			break;
		case Kind.MoveAdd:
			startVector = isLocal ? transform.localPosition : transform.position;
			endVector = startVector + WithAxes(args["amount"] is Vector3 ? (Vector3)args["amount"] : Vector3.zero);
			distance = Vector3.Distance(startVector, endVector);
			break;
		case Kind.Scale:
			startVector = transform.localScale;
			endVector = WithAxes(args["scale"] is Vector3 ? (Vector3)args["scale"] : startVector);
			distance = Vector3.Distance(startVector, endVector);
			break;
		case Kind.Rotate:
			startVector = isLocal ? transform.localEulerAngles : transform.eulerAngles;
			endVector = WithAxes(args["rotation"] is Vector3 ? (Vector3)args["rotation"] : startVector);
			distance = Vector3.Distance(startVector, endVector);
			break;
		case Kind.Color:
			colorRenderer = GetComponent<Renderer>();
			startColor = colorRenderer != null ? colorRenderer.material.color : Color.white;
			endColor = (Color)args["color"];
			break;
		case Kind.Punch:
			startVector = transform.localScale;
			endVector = (Vector3)args["amount"];
			break;
		case Kind.Value:
			valueIsColor = args["from"] is Color;
			if (valueIsColor) {
				startColor = (Color)args["from"];
				endColor = (Color)args["to"];
			} else {
				startFloat = GetFloat("from", 0f);
				endFloat = GetFloat("to", 0f);
				distance = Math.Abs(endFloat - startFloat);
			}
			break;
		}

		// A From tween swaps the two ends: it jumps to the given value and tweens back to the current one.
		if (isFrom) {
			Vector3 given = endVector;
			endVector = startVector;
			startVector = given;
		}
		// Rotations take the short way round on each axis.
		if (kind == Kind.Rotate) {
			endVector = startVector + new Vector3(DeltaAngle(startVector.x, endVector.x),
				DeltaAngle(startVector.y, endVector.y), DeltaAngle(startVector.z, endVector.z));
		}
		if (args.Contains("speed")) {
			time = distance / GetFloat("speed", 1f);
		}
		if (isFrom) {
			Apply(0f);
		}
		Callback("onstart", args["onstartparams"]);
	}

	// Takes the path points; when the object is not at the first point it first travels there.
	void BeginPath(Vector3[] points) {
		if (points[0] != startVector) {
			path = new Vector3[points.Length + 1];
			path[0] = startVector;
			Array.Copy(points, 0, path, 1, points.Length);
		} else {
			path = (Vector3[])points.Clone();
		}
	}

	static float DeltaAngle(float from, float to) {
		float delta = (to - from) % 360f;
		if (delta > 180f) delta -= 360f;
		if (delta < -180f) delta += 360f;
		return delta;
	}

	void Update() {
		if (stopped) {
			return;
		}
		if (!running) {
			delay -= Time.deltaTime;
			if (delay > 0f) {
				return;
			}
			Begin();
		}
		elapsed += Time.deltaTime;
		if (elapsed >= time) {
			if (loopType == LoopType.none) {
				Apply(1f);
				stopped = true;
				Destroy(this);
				Callback("oncomplete", args["oncompleteparams"]);
				return;
			}
			// A loop starts over; a ping-pong turns round and plays back.
			elapsed = time > 0f ? elapsed % time : 0f;
			if (loopType == LoopType.pingPong) {
				reverse = !reverse;
			}
		}
		float progress = time > 0f ? elapsed / time : 1f;
		Apply(reverse ? 1f - progress : progress);
	}

	// Sets the tweened property for a progress from 0 (start) to 1 (end).
	void Apply(float progress) {
		float k = Ease(easeType, progress);
		switch (kind) {
		case Kind.Move:
		case Kind.MoveAdd:
			Vector3 position = path != null ? PathPoint(k) : Vector3.LerpUnclamped(startVector, endVector, k);
			if (isLocal) {
				transform.localPosition = position;
			} else {
				transform.position = position;
			}
			break;
		case Kind.Scale:
			transform.localScale = Vector3.LerpUnclamped(startVector, endVector, k);
			break;
		case Kind.Rotate:
			if (isLocal) {
				transform.localEulerAngles = Vector3.LerpUnclamped(startVector, endVector, k);
			} else {
				transform.eulerAngles = Vector3.LerpUnclamped(startVector, endVector, k);
			}
			break;
		case Kind.Color:
			if (colorRenderer != null) {
				colorRenderer.material.color = LerpColor(startColor, endColor, k);
			}
			break;
		case Kind.Punch:
			// A swing of the given amount that shrinks to nothing, so the scale ends where it started.
			float swing = (float)Math.Sin(progress * Math.PI * 2.0 * PunchCycles) * (1f - progress);
			transform.localScale = startVector + endVector * swing;
			break;
		case Kind.Value:
			object value = valueIsColor ? (object)LerpColor(startColor, endColor, k) : (object)(startFloat + (endFloat - startFloat) * k);
			Callback("onupdate", value);
			return;
		}
		Callback("onupdate", args["onupdateparams"]);
	}

	// A Catmull-Rom curve through the path points, with t spread evenly over the segments.
	Vector3 PathPoint(float t) {
		int segments = path.Length - 1;
		float f = t * segments;
		int i = Math.Min(Math.Max((int)Math.Floor(f), 0), segments - 1);
		float u = f - i;
		Vector3 p0 = path[Math.Max(i - 1, 0)];
		Vector3 p1 = path[i];
		Vector3 p2 = path[i + 1];
		Vector3 p3 = path[Math.Min(i + 2, segments)];
		return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u)
			+ (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
	}

	static Color LerpColor(Color a, Color b, float k) {
		return new Color(a.r + (b.r - a.r) * k, a.g + (b.g - a.g) * k, a.b + (b.b - a.b) * k, a.a + (b.a - a.a) * k);
	}

	// Sends a callback named in the arguments to its target object (the tweened object by default).
	void Callback(string key, object parameter) {
		string methodName = args[key] as string;
		if (methodName == null) {
			return;
		}
		GameObject target = args[key + "target"] as GameObject;
		if (target == null) {
			target = gameObject;
		}
		target.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
	}

	// Ends the tween where it is, without completing it.
	void Halt() {
		stopped = true;
		Destroy(this);
	}

	// Robert Penner's easing curves, as progress 0..1 mapped to eased progress (0 at the start, 1 at the end).
	static float Ease(EaseType ease, float t) {
		switch (ease) {
		case EaseType.easeInQuad: return EaseIn(t, 2);
		case EaseType.easeOutQuad: return EaseOut(t, 2);
		case EaseType.easeInOutQuad: return EaseInOut(t, 2);
		case EaseType.easeInCubic: return EaseIn(t, 3);
		case EaseType.easeOutCubic: return EaseOut(t, 3);
		case EaseType.easeInOutCubic: return EaseInOut(t, 3);
		case EaseType.easeInQuart: return EaseIn(t, 4);
		case EaseType.easeOutQuart: return EaseOut(t, 4);
		case EaseType.easeInOutQuart: return EaseInOut(t, 4);
		case EaseType.easeInQuint: return EaseIn(t, 5);
		case EaseType.easeOutQuint: return EaseOut(t, 5);
		case EaseType.easeInOutQuint: return EaseInOut(t, 5);
		case EaseType.easeInSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
		case EaseType.easeOutSine: return (float)Math.Sin(t * Math.PI / 2);
		case EaseType.easeInOutSine: return -((float)Math.Cos(Math.PI * t) - 1f) / 2f;
		case EaseType.easeInExpo: return t <= 0f ? 0f : Pow2(10f * t - 10f);
		case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Pow2(-10f * t);
		case EaseType.easeInOutExpo:
			if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
			return t < 0.5f ? Pow2(20f * t - 10f) / 2f : (2f - Pow2(-20f * t + 10f)) / 2f;
		case EaseType.easeInCirc: return 1f - Sqrt(1f - t * t);
		case EaseType.easeOutCirc: return Sqrt(1f - (t - 1f) * (t - 1f));
		case EaseType.easeInOutCirc:
			return t < 0.5f ? (1f - Sqrt(1f - 4f * t * t)) / 2f : (Sqrt(1f - (2f - 2f * t) * (2f - 2f * t)) + 1f) / 2f;
		case EaseType.easeInBack: return BackIn(t);
		case EaseType.easeOutBack: return 1f - BackIn(1f - t);
		case EaseType.easeInOutBack: return t < 0.5f ? BackInOut(2f * t) / 2f : 1f - BackInOut(2f - 2f * t) / 2f;
		case EaseType.easeInElastic: return 1f - ElasticOut(1f - t);
		case EaseType.easeOutElastic: return ElasticOut(t);
		case EaseType.easeInOutElastic:
			// Over the whole span the swing period is 0.45 (1.5 times that of the in and out curves).
			if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
			float wave = (float)Math.Sin((20f * t - 11.125f) * (2.0 * Math.PI) / 4.5);
			return t < 0.5f ? -Pow2(20f * t - 10f) * wave / 2f : Pow2(-20f * t + 10f) * wave / 2f + 1f;
		case EaseType.easeInBounce: return 1f - BounceOut(1f - t);
		case EaseType.easeOutBounce: return BounceOut(t);
		case EaseType.easeInOutBounce: return t < 0.5f ? (1f - BounceOut(1f - 2f * t)) / 2f : (1f + BounceOut(2f * t - 1f)) / 2f;
		default: return t;
		}
	}

	static float EaseIn(float t, int power) { return (float)Math.Pow(t, power); }
	static float EaseOut(float t, int power) { return 1f - (float)Math.Pow(1f - t, power); }
	static float EaseInOut(float t, int power) {
		return t < 0.5f ? (float)Math.Pow(2f * t, power) / 2f : 1f - (float)Math.Pow(2f - 2f * t, power) / 2f;
	}

	static float Pow2(float x) { return (float)Math.Pow(2.0, x); }
	static float Sqrt(float x) { return (float)Math.Sqrt(Math.Max(x, 0f)); }

	// Back curves pull back past the start before moving on (overshoot 1.70158, 1.525 times more when in-out).
	static float BackIn(float t) {
		const float s = 1.70158f;
		return t * t * ((s + 1f) * t - s);
	}

	static float BackInOut(float t) {
		const float s = 1.70158f * 1.525f;
		return t * t * ((s + 1f) * t - s);
	}

	// An exponentially damped sine that settles on 1, swinging with a period of 0.3.
	static float ElasticOut(float t) {
		if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
		return Pow2(-10f * t) * (float)Math.Sin((t - 0.075f) * (2.0 * Math.PI) / 0.3) + 1f;
	}

	// Four parabolic hops of shrinking height that land on 1.
	static float BounceOut(float t) {
		const float n = 7.5625f;
		const float d = 2.75f;
		if (t < 1f / d) return n * t * t;
		if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
		if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
		t -= 2.625f / d;
		return n * t * t + 0.984375f;
	}
}
